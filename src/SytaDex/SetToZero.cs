/*
 * Snaps this object to its parent's origin, or the world origin without a parent, once at start.
 */
using UnityEngine;

namespace SytaDex
{
    public class SetToZero : MonoBehaviour {
        void Start () {
            transform.localPosition = Vector3.zero;
        }
    }
}
