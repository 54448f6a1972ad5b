// Stand-in for Unity's UI package (UnityEngine.UI): the controls the menus read and write.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Font font;
    }

    public class Dropdown : Behaviour
    {
        public List<string> options = new List<string>();
        public int value;
        public void ClearOptions() { options.Clear(); }
        public void AddOptions(List<string> newOptions) { options.AddRange(newOptions); }
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }
}
