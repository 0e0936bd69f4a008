/*
 * Wraps one loaded AssetBundle with its file name, a reference count and a lookup of its sprites
 * by name.
 */
using System.Collections.Generic;
using UnityEngine;

// RALTENORAssetBundleData

public class RALTENORAssetBundleData
{

	public string m_strFilename;
	public AssetBundle m_AssetBundle;
	public int m_nRefCount;

	public Dictionary<string, Sprite> m_dictSprites = new Dictionary<string, Sprite>();

	public RALTENORAssetBundleData()
	{
		m_strFilename = string.Empty;
		m_AssetBundle = null;
		m_nRefCount = 0;
	}

	public void MakeSpriteObjectsDictionary()
	{
		Object[] arrayObjects = m_AssetBundle.LoadAll();
		foreach (Object eachObject in arrayObjects)
		{
			if(eachObject is Sprite)
			{
				Sprite eachSprite = eachObject as Sprite;
				
				// When several sprites share a name, the first one found is kept and the rest are
				// skipped.
				if(m_dictSprites.ContainsKey(eachSprite.name) == false)
				{
					m_dictSprites.Add(eachSprite.name, eachSprite);
				}
			}
		}
	}

	public void Unload()
	{
		// Passing true also destroys the cached sprites.
		m_AssetBundle.Unload(true);
	}

}
