using UnityEngine;

/// <summary>
/// On the game camera: follows the character at an offset, its y held within bounds.
/// </summary>
public class CameraFollow : MonoBehaviour
{
    private static Vector2 m_offset;

    private float m_minY = float.MinValue;
    private float m_maxY = float.MaxValue;

    public static void SetOffset(float x, float y)
    {
        m_offset = new Vector2(x, y);
    }

    public void SetMinYAndMaxY(float minY, float maxY)
    {
        m_minY = minY;
        m_maxY = maxY;
    }

    private void LateUpdate()
    {
        CharacterBase character = Helper.GetGameController().GetCharacter();
        if (character != null)
        {
            Vector3 target = character.transform.position;
            transform.position = new Vector3(target.x + m_offset.x, Mathf.Clamp(target.y + m_offset.y, m_minY, m_maxY), transform.position.z);
        }
    }
}
