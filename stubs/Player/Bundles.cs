// Stand-in Unity player (host): the placeholder asset bundles. Each file is encrypted as the game's bundles
// are (first 1024 bytes through PALocalSettings.DesEncrypt with the bundle manager's key) and carries only
// the bundle's name; AssetBundleLoader turns the decrypted bytes into the assets that name stands for.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

static class Bundles
{
	const string Magic = "PLACEHOLDER-BUNDLE ";

	// The effect prefabs LMHBattle loads (bundle name -> effect component).
	public static readonly Dictionary<string, Type> Effects = new Dictionary<string, Type>
	{
		{ "LMHEffect_Missile", typeof(RALTENOREffect_Missile) },
		{ "LMHEffect_Burst", typeof(LMHEffect_Burst) },
		{ "LMHEffect_Buff", typeof(LMHEffect_Buff) },
		{ "LMHEffect_Custom_Blizzard", typeof(LMHEffect_Custom_Blizzard) },
		{ "LMHEffect_Custom_Earthquake", typeof(LMHEffect_Custom_Earthquake) },
		{ "LMHEffect_Custom_ThunderStorm", typeof(RALTENOREffect_Custom_ThunderStorm) },
		{ "LMHEffect_Custom_VampiricTouch", typeof(RALTENOREffect_Custom_VampiricTouch) },
		{ "LMHEffect_Custom_Hellfire", typeof(RALTENOREffect_Custom_Hellfire) },
	};

	static readonly string[] Music = { "BGM_Lobby", "BGM_Lobby2", "BGM_Battle", "BGM_Success1", "BGM_Success2", "BGM_Fail1", "BGM_Fail2" };

	// The game's own bundle key.
	static byte[] Key()
	{
		object manager = Activator.CreateInstance(typeof(LMHAssetBundleManager), true);
		return (byte[])typeof(LMHAssetBundleManager).GetField("m_mainKey", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(manager);
	}

	// The patch of the release announced, with the store page of its client: one file per entry of the bundle
	// config (<id>.lmh) and the music.
	public static void Make(string folder, string release)
	{
		Directory.CreateDirectory(folder);
		File.WriteAllText(Path.Combine(folder, "version.txt"), "version = " + release + "\nurl = http://store.game-service.example/app\n");
		byte[] key = Key();
		Dictionary<string, string> config = new ByteReader(Data.Text("BundleConfig")).ReadDictionary();
		foreach (KeyValuePair<string, string> e in config)
		{
			byte[] plain = new byte[1024];
			Encoding.UTF8.GetBytes(Magic + e.Key + "\n").CopyTo(plain, 0);
			string file = e.Value.Split(',')[0].Trim() + ".lmh";
			File.WriteAllBytes(Path.Combine(folder, file), PALocalSettings.DesEncrypt(plain, key));
		}
		foreach (string music in Music)
		{
			File.WriteAllBytes(Path.Combine(folder, music + ".mp3"), new byte[16000]);
		}
	}


	// EngineHost.AssetBundleLoader: the bundle named in the decrypted bytes.
	public static AssetBundle Load(byte[] bytes)
	{
		string head = Encoding.UTF8.GetString(bytes, 0, Math.Min(bytes.Length, 1024));
		if (!head.StartsWith(Magic)) return null;
		string name = head.Substring(Magic.Length, head.IndexOf('\n') - Magic.Length);
		foreach (string scene in Scenes.BundleScenes)
		{
			if (string.Equals(scene, name, StringComparison.OrdinalIgnoreCase))
			{
				EngineHost.RegisterScene(scene, Scenes.Builder(scene));
				return new AssetBundle(null, null);
			}
		}
		List<Object> assets = new List<Object>();
		Object main = Main(name, assets);
		assets.Insert(0, main);
		return new AssetBundle(main, assets.ToArray());
	}

	static Object Main(string name, List<Object> assets)
	{
		if (name.Equals("TextAssets", StringComparison.OrdinalIgnoreCase))
			return Prefab(name, go =>
			{
				LMHTextAssets texts = go.AddComponent<LMHTextAssets>();
				foreach (FieldInfo f in typeof(LMHTextAssets).GetFields())
					f.SetValue(texts, Data.Text(f.Name.Substring(0, f.Name.Length - "Asset".Length)));
			});
		if (name.StartsWith("Player_", StringComparison.OrdinalIgnoreCase)) return Character(name, true);
		if (name.StartsWith("PrefMap_", StringComparison.OrdinalIgnoreCase))
			return Prefab(name, go =>
			{
				LMHMap map = go.AddComponent<LMHMap>();
				map.m_MapSize = new Vector2(1600, 1200);
				map.m_ColorSky = Color.black;
			});
		foreach (KeyValuePair<string, Type> e in Effects)
			if (e.Key.Equals(name, StringComparison.OrdinalIgnoreCase))
				return Prefab(name, go => { go.AddComponent<AudioSource>(); go.AddComponent(e.Value); });	// effects play their sounds on it
		foreach (KeyValuePair<int, string> e in Data.Rows("Enemy", 4))
			if (e.Value.Equals(name, StringComparison.OrdinalIgnoreCase)) return Character(name, false);
		// The battle effect atlas holds the damage-text sprites and the hit burst's frames (so a burst
		// plays for a few ticks); the rest are blank textures.
		if (name.IndexOf("Effect", StringComparison.OrdinalIgnoreCase) >= 0)
			foreach (string sprite in new[] { "Text_Reflect", "Text_Resist", "sun_burst_mu_00", "sun_burst_mu_01", "sun_burst_mu_02",
				"sun_burst_sc_00", "sun_burst_sc_01", "sun_burst_sc_02" })
				assets.Add(new Sprite(sprite, new Rect(0, 0, 8, 8)));
		Texture2D texture = new Texture2D(8, 8);
		texture.name = name;
		return texture;
	}

	// A character prefab: a physics body, a sprite root with audio and the renderers LMHCharacter draws with.
	static GameObject Character(string name, bool player)
	{
		return Prefab(name, go =>
		{
			go.AddComponent<Rigidbody2D>();
			LMHCharacter character = go.AddComponent<LMHCharacter>();
			character.m_IsPlayer = player;
			character.m_CharacterName = name.Substring(name.IndexOf('_') + 1);	// its row in the CharacterSprite table
			character.m_GO_SpriteRoot = Placeholders.Child(go, "SpriteRoot");
			character.m_GO_SpriteRoot.AddComponent<AudioSource>();
			foreach (string part in new[] { "Shadow", "Normal", "Normal2", "Screen", "Multiply", "Outline" })
				typeof(LMHCharacter).GetField("m_SpriteRenderer_" + part).SetValue(character, Scenes.Add<SpriteRenderer>(character.m_GO_SpriteRoot, part));
			// A monster's tints by element (fire, earth, wind, water), picked by the Enemy table's COLORTYPE.
			if (!player)
			{
				Color[] tints = { new Color(1f, 0.4f, 0.3f, 1f), new Color(0.7f, 0.5f, 0.3f, 1f), new Color(0.5f, 1f, 0.5f, 1f), new Color(0.5f, 0.7f, 1f, 1f) };
				character.m_ArrayColors = Array.ConvertAll(new[] { 0, 1, 2, 3 }, i => new LMHCharacter.LMHCharacterColor { m_TypeName = "FEWI".Substring(i, 1),
					m_ColorNormal = Color.white, m_ColorNormal2 = tints[i], m_ColorScreen = Color.black, m_ColorMultiply = Color.white });
			}
		});
	}

	static GameObject Prefab(string name, Action<GameObject> build)
	{
		return EngineHost.CreatePrefab(() =>
		{
			GameObject go = new GameObject(name);
			build(go);
			Placeholders.FillTree(go);
			return go;
		});
	}
}
