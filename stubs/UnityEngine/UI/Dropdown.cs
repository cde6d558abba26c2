// Stand-in for the Unity engine: Dropdown and its list of options.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public OptionData(string text) { this.text = text; }
            public string text { get; set; }
        }

        [SerializeField] List<OptionData> m_Options = new List<OptionData>();

        public List<OptionData> options { get { return m_Options; } set { m_Options = value; } }

        public void AddOptions(List<string> options)
        {
            foreach (var text in options) m_Options.Add(new OptionData(text));
        }
    }
}
