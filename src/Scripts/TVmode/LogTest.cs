/*
 * Defines an empty MonoBehaviour that adds no behaviour when attached to a GameObject.
 */
using UnityEngine;

public class LogTest : MonoBehaviour
{
}
