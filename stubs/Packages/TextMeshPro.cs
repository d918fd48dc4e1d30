// Plain stand-in for TextMesh Pro: text labels and a dropdown as data. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : MaskableGraphic
    {
        public string text = "";
        public void SetText(string s) => text = s;
        public void SetText(string format, float arg0) => text = format.Replace("{0}", arg0.ToString());
    }
    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_Dropdown : Selectable
    {
        public class OptionData { public string text; public Sprite image; public OptionData(string t) { text = t; } public OptionData() { } }
        [System.Serializable] public class DropdownEvent : UnityEngine.Events.UnityEvent<int> { }
        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();
        int v;
        /// <summary>
        /// TMP_Dropdown clamps the value to its option range; this stub keeps any int and hands it
        /// to onValueChanged as is.
        /// </summary>
        public int value { get => v; set { if (v == value) return; v = value; onValueChanged.Invoke(v); } }
        public void ClearOptions() { options.Clear(); v = 0; }
        public void AddOptions(List<string> names) { foreach (var n in names) options.Add(new OptionData(n)); }
        public void AddOptions(List<OptionData> opts) => options.AddRange(opts);
    }
}
