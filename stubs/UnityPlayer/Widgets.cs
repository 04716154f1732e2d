// Stand-in for the engine player: what the player reads from and does to the screens, through the NGUI
// stand-ins (labels' and inputs' text, buttons' and checkboxes' state, a tap as NGUI's event camera gives it).
// Until the NGUI stand-ins are in the build, they are reached by name.
using System.Reflection;
using System.Text;
using UnityEngine;

namespace UnityPlayer
{
    static class Widgets
    {
        internal static string Describe(GameObject go)
        {
            StringBuilder sb = new StringBuilder();
            foreach (Component c in go.GetComponents<Component>())
            {
                switch (c.GetType().Name)
                {
                    case "UILabel": sb.Append(" label=\"").Append(Get(c, "text")).Append('"'); break;
                    case "UIInput": sb.Append(" input=\"").Append(Get(c, "text")).Append('"'); break;
                    case "UIButton":
                    case "UIImageButton": sb.Append(" button=").Append(true.Equals(Get(c, "isEnabled")) ? "on" : "off"); break;
                    case "UICheckbox": sb.Append(" checkbox=").Append(true.Equals(Get(c, "isChecked")) ? "on" : "off"); break;
                }
            }
            return sb.ToString();
        }

        static object Get(Component c, string property)
        {
            PropertyInfo p = c.GetType().GetProperty(property);
            return p != null ? p.GetValue(c) : null;
        }

        internal static void Notify(GameObject go, string funcName, object obj)
        {
            MethodInfo notify = System.Type.GetType("UICamera, Game")?.GetMethod("Notify", new[] { typeof(GameObject), typeof(string), typeof(object) });
            if (notify != null) notify.Invoke(null, new object[] { go, funcName, obj });
            else go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
        }

        internal static bool SetInput(GameObject go, string text)
        {
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c.GetType().Name != "UIInput") continue;
                c.GetType().GetProperty("text").SetValue(c, text);
                return true;
            }
            return false;
        }
    }
}
