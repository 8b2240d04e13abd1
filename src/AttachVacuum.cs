/*
 * Gives the player a vacuum when they touch this trigger. Each enable discards any held vacuum and
 * builds a fresh, hidden one from a prefab that ResourceManager loads once, parented to this
 * object. When a Player-tagged collider that is not in god mode enters, the vacuum is renamed,
 * shown or kept hidden, and passed to the character through Init.
 */
using UnityEngine;

/// <summary>
/// AttachVacuum.
/// </summary>
public class AttachVacuum : MonoBehaviour
{

	private GameObject m_prefab;
	[SerializeField]
	private Vacuum m_vacuum;

    void OnEnable ()
	{
		// Destroying first means re-enabling never leaves two vacuums; the old one is replaced,
		// not reused.
		if (m_vacuum != null) 
		{
			GameObject.Destroy (m_vacuum.gameObject);
		}

		if (m_prefab == null) 
		{
			m_prefab = SingletonBehaviour<ResourceManager>.Instance ().Load ("SceneObjects/Equipment/", "Vacuum", null) as GameObject;
		}

		if (m_prefab != null) 
		{
			m_vacuum = GameObject.Instantiate (m_prefab).GetComponent<Vacuum> ();
		}

		if (m_vacuum != null) 
		{
			m_vacuum.transform.SetParent (transform);
			// Kept inactive until Attach decides its visibility.
			m_vacuum.gameObject.SetActive(false);
		} 
		else 
		{
			UnityEngine.Debug.Log (">>>>>>>>>>>>>> Create m_vacuum Error!!!");
		}
    }

	private void Attach(Transform parent, bool isVisible = true)
	{
		if (m_vacuum != null) 
		{
            m_vacuum.name = "Equip_vacuum";
			m_vacuum.gameObject.SetActive (isVisible);
            m_vacuum.Init(parent);
        }
		else 
		{
			Debug.LogError ("not find the vacuum prefab");
			Debug.Break ();
		}
	}

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            var god = other.gameObject.GetComponentInParent<SkillGodMode>();
            if (god == null || (god != null && !god.IsGod))
            {
                var character = other.gameObject.GetComponentInParent<CharacterBase>();

                // Only character ID 128 takes this branch. In room 9 its SkillRepelGhost is
                // started, and whenever that skill is active the vacuum is attached hidden. Every
                // other character gets it visible.
                if (character.GetCharacterID () == 128) 
                {
                    SkillRepelGhost repelGhost = character.GetComponentInChildren<SkillRepelGhost>();
                    if (repelGhost != null && (GameController.Instance().GetActiveRoom().GetRoomID() == 9))
                    {
                        repelGhost.StartActive();
                    }

                    if (repelGhost != null && repelGhost.m_startActive)
                    {
                        Attach(character.transform,false);
                    }
                    else
                    {
                        Attach(character.transform);
                    }
                        
                }
                else
                {
                    Attach(character.transform);
                }

            }
        }
    }
}
