/*
 * Marks an entity that walks in the crowd with priority; Walktogether requires it.
 */
using UnityEngine;

public class CrowdPriorityEntity : MonoBehaviour
{
}
