// Stand-in for the Unity engine's TextAsset (no engine on this machine).
namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly string m_text;

        public TextAsset(string text) { m_text = text ?? ""; }

        public string text { get { return m_text; } }
    }
}
