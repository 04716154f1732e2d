// Stand-in for the engine player: what the player reads from and does to the screens, through the NGUI
// stand-ins (labels' and inputs' text, buttons' and checkboxes' state, a tap as NGUI's event camera gives it).
using System.Text;
using UnityEngine;

namespace UnityPlayer
{
    static class Widgets
    {
        internal static string Describe(GameObject go)
        {
            StringBuilder sb = new StringBuilder();
            UILabel label = Get<UILabel>(go);
            if (label != null) sb.Append(" label=\"").Append(label.text).Append('"');
            UIInput input = Get<UIInput>(go);
            if (input != null) sb.Append(" input=\"").Append(input.text).Append('"');
            UIButton button = Get<UIButton>(go);
            if (button != null) sb.Append(" button=").Append(button.isEnabled ? "on" : "off");
            UIImageButton image = Get<UIImageButton>(go);
            if (image != null) sb.Append(" button=").Append(image.isEnabled ? "on" : "off");
            UICheckbox check = Get<UICheckbox>(go);
            if (check != null) sb.Append(" checkbox=").Append(check.isChecked ? "on" : "off");
            return sb.ToString();
        }

        // Only what the object holds: a placeholder would answer with a blank.
        static T Get<T>(GameObject go) where T : Component
        {
            foreach (Component c in go.GetComponents<Component>())
                if (c is T) return (T)c;
            return null;
        }

        internal static void Notify(GameObject go, string funcName, object obj)
        {
            UICamera.Notify(go, funcName, obj);
        }

        internal static bool SetInput(GameObject go, string text)
        {
            UIInput input = Get<UIInput>(go);
            if (input == null) return false;
            input.text = text;
            return true;
        }
    }
}
