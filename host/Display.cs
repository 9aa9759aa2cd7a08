/*
 * Lists the game's open views for a text console and finds named objects on them. OpenViews keeps
 * the non-null views whose objects are active in the hierarchy and sorts them by ascending Depth.
 * Screens and Show therefore run bottom to top, and Find walks the same list in reverse so the
 * topmost screen wins.
 */
using System.Linq;
using System.Text;
using Assets.valdaren.framework.impl;
using UnityEngine;

namespace SpartacusHost
{
    /// <summary>
    /// What the screen shows: the open screens, bottom to top, each with its visible labels.
    /// </summary>
    public static class Display
    {
        public static string Screens()
        {
            // Space-separated view type names; Program compares this string after each frame to
            // notice when the open screens change.
            return string.Join(" ", OpenViews().Select(v => v.GetType().Name));
        }

        public static string Show()
        {
            StringBuilder text = new StringBuilder();
            foreach (ValdarenView view in OpenViews())
            {
                text.AppendLine("[" + view.GetType().Name + "]");
                foreach (UILabel label in view.GetComponentsInChildren<UILabel>())
                {
                    // Skips labels that are disabled, fully transparent or empty.
                    if (label.enabled && label.color.a > 0 && !string.IsNullOrEmpty(label.text))
                    {
                        // Line breaks become " / " so each label stays on one output line.
                        text.AppendLine("  " + label.name + ": " + label.text.Replace("\n", " / "));
                    }
                }
            }
            return text.ToString();
        }

        static ValdarenView[] OpenViews()
        {
            return ValdarenView.ViewList.Where(v => v != null && v.gameObject.activeInHierarchy).OrderBy(v => v.Depth).ToArray();
        }

        /// <summary>
        /// The active object of that name on the topmost open screen that has one.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (ValdarenView view in OpenViews().Reverse())
            {
                foreach (Transform child in view.GetComponentsInChildren<Transform>())
                {
                    // Names must match exactly; the first match on the topmost view is returned.
                    if (child.name == name)
                    {
                        return child.gameObject;
                    }
                }
            }
            return null;
        }
    }
}
