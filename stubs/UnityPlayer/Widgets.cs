// Stand-in for the engine player: what the player reads from and does to the screens, through the NGUI
// stand-ins (labels' and inputs' text, sprites' names, buttons' and checkboxes' state, a tap as NGUI's event camera
// gives it), and each PlayMaker machine's state.
using System.Text;
using UnityEngine;
using UnityEngine.StandIn;

namespace UnityPlayer
{
    static class Widgets
    {
        // Fonts and atlases are assets that prefabs point at, not parts of the objects.
        internal static void Init()
        {
            Engine.ShareBlanksOf(typeof(UIFont));
            Engine.ShareBlanksOf(typeof(UIAtlas));
        }

        internal static string Describe(GameObject go)
        {
            StringBuilder sb = new StringBuilder();
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c is UILabel) sb.Append(" label=\"").Append(((UILabel)c).text).Append('"');
                else if (c is UIInput) sb.Append(" input=\"").Append(((UIInput)c).text).Append('"');
                else if (c is UIButton) sb.Append(" button=").Append(((UIButton)c).isEnabled ? "on" : "off");
                else if (c is UIImageButton) sb.Append(" button=").Append(((UIImageButton)c).isEnabled ? "on" : "off");
                else if (c is UICheckbox) sb.Append(" checkbox=").Append(((UICheckbox)c).isChecked ? "on" : "off");
                else if (c is UICheckboxExtern) sb.Append(" checkbox=").Append(((UICheckboxExtern)c).isChecked ? "on" : "off");
                else if (c is UISprite && !string.IsNullOrEmpty(((UISprite)c).spriteName)) sb.Append(" sprite=").Append(((UISprite)c).spriteName);
                else if (c is PlayMakerFSM) sb.Append(" fsm=").Append(((PlayMakerFSM)c).ActiveStateName);
            }
            return sb.ToString();
        }

        internal static void Notify(GameObject go, string funcName, object obj)
        {
            UICamera.Notify(go, funcName, obj);
        }

        internal static bool SetInput(GameObject go, string text)
        {
            foreach (Component c in go.GetComponents<Component>())
            {
                if (!(c is UIInput)) continue;
                ((UIInput)c).text = text;
                return true;
            }
            return false;
        }
    }
}
