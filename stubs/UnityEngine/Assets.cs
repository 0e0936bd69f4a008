// Stand-in for the Unity engine: asset types (text, sprite, texture, material, font, physics material).
// The public constructors are for the host, which makes the assets an editor would have made.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        public TextAsset(string name, byte[] bytes) { m_Name = name; m_Bytes = bytes; }

        public byte[] bytes { get { return m_Bytes; } }
    }

    public class Sprite : Object
    {
        readonly Rect m_Rect;

        public Sprite(string name, Rect rect) { m_Name = name; m_Rect = rect; }

        public Rect rect { get { return m_Rect; } }
    }

    public class Texture : Object
    {
        internal int m_Width, m_Height;

        public int width { get { return m_Width; } }
        public int height { get { return m_Height; } }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { m_Width = width; m_Height = height; }
    }

    public class Material : Object
    {
        public Material(string name) { m_Name = name; }
    }

    public class Font : Object
    {
        public Font(string name) { m_Name = name; }
    }

    public class PhysicsMaterial2D : Object
    {
        public PhysicsMaterial2D(string name) { m_Name = name; }
    }
}
