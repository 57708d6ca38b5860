/*
 * Defines Unity property attributes that only store their constructor arguments for property
 * drawers to read. One holds a type, a tooltip and an optional min–max range; the other holds a
 * label tag and a width for a field.
 */
using System;
using UnityEngine;

namespace elnotec.Utilities.GUIUtilities
{
    public class ShowIfInterfaceAttribute : PropertyAttribute
    {

        public readonly Type type;
        public readonly string tooltip;
        public readonly float min;
        public readonly float max;

        /// <summary>
        /// This constructor leaves min and max at 0.
        /// </summary>
        public ShowIfInterfaceAttribute(Type type, string tooltip)
        {
            this.type = type;
            this.tooltip = tooltip;
        }
        public ShowIfInterfaceAttribute(Type type, string tooltip, float min, float max)
        {
            this.type = type;
            this.tooltip = tooltip;
            this.min = min;
            this.max = max;
        }

    }

    /// <summary>
    /// Can only be applied to fields; width defaults to 48.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class ValueTypeAttribute : PropertyAttribute
    {
        public string labeltag;
        public float width;

        public ValueTypeAttribute(string labeltag, float width = 48f)
        {
            this.labeltag = labeltag;
            this.width = width;
        }

    }
}
