using UnityEngine;

/// <summary>
/// Creates a creator's hazards and lays a coin halfway to the next creator, short of the end.
/// </summary>
public class PolicyCreateHazardsWithCoins : MonoBehaviour
{
    [SerializeField]
    private GameObject m_coinPrefab;

    private float m_endX;
    private Direction m_direction;

    public void Init(float endX, Direction direction)
    {
        m_endX = endX;
        m_direction = direction;
    }

    /// <summary>
    /// Returns the distance to the next creator.
    /// </summary>
    public float CreateHazards(HazardCreater creater, float distance, out Transform[] children)
    {
        children = creater.Create();
        float sign = m_direction == Direction.RIGHT ? 1f : -1f;
        Vector3 position = creater.transform.position + new Vector3(sign * distance / 2f, 0f, 0f);
        if (m_coinPrefab != null && sign * (m_endX - position.x) > 0f)
        {
            GameObject coin = Instantiate(m_coinPrefab, position, Quaternion.identity);
            coin.transform.SetParent(creater.transform);
        }
        return distance;
    }
}
