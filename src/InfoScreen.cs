/*
 * Shows a title and body text, and moves its GameObject sideways at moveSpeed when switched on or
 * stops it when switched off.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoScreen : MonoBehaviour
{
	public Text titleText;
	public Text contentText;

    /// <summary>
    /// Horizontal speed applied along x; a negative value moves left.
    /// </summary>
    public float moveSpeed;

    private bool m_IsMoving;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

    void FixedUpdate()
    {
        if (m_IsMoving)
        {
        }
    }

    public void SetIsMoving(bool givenBool)
    {
        m_IsMoving = givenBool;
        if (m_IsMoving)
        {
            // Set once here, so physics keeps the motion going; it needs a Rigidbody2D on the same
            // GameObject.
            gameObject.GetComponent<Rigidbody2D>().velocity = new Vector3(moveSpeed, 0, 0);
        }
        else
        {
            gameObject.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
        }
    }

	public void SetTitleText(string givenText)
	{
		titleText.text = givenText;
	}

	public void SetContentText(string givenText)
	{
		contentText.text = givenText;
	}
}
