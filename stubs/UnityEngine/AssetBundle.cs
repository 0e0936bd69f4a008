// Stand-in for the Unity engine: asset bundles and async operations. Bundle bytes are not parsed here:
// EngineHost.AssetBundleLoader turns them into a bundle of the host's assets.
namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_Done;

        public bool isDone { get { return m_Done; } }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundle m_Bundle;

        public AssetBundle assetBundle { get { return m_Bundle; } }
    }

    public class AssetBundle : Object
    {
        readonly Object m_MainAsset;
        readonly Object[] m_Assets;

        public AssetBundle(Object mainAsset, Object[] assets)
        {
            m_MainAsset = mainAsset;
            m_Assets = assets ?? new Object[0];
        }

        public static AssetBundleCreateRequest CreateFromMemory(byte[] binary)
        {
            AssetBundleCreateRequest request = new AssetBundleCreateRequest();
            if (EngineHost.AssetBundleLoader != null) request.m_Bundle = EngineHost.AssetBundleLoader(binary);
            request.m_Done = true;
            return request;
        }

        public Object mainAsset { get { return m_MainAsset; } }

        public Object[] LoadAll() { return (Object[])m_Assets.Clone(); }

        // true also destroys the assets loaded from the bundle.
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
            {
                if ((object)m_MainAsset != null) World.DestroyNow(m_MainAsset);
                foreach (Object o in m_Assets) World.DestroyNow(o);
            }
            m_Destroyed = true;
        }
    }
}
