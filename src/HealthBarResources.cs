using UnityEngine;

/// <summary>
/// Kept for GameController.healthBarForResources, which nothing reads.
/// </summary>
public class HealthBarResources : MonoBehaviour
{
}
