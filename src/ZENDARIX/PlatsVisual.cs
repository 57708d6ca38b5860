/*
 * Marker component for a place that Område cards can be played onto.
 */
using UnityEngine;

namespace ZENDARIX
{
    public class PlatsVisual : MonoBehaviour
    {
    }

}
