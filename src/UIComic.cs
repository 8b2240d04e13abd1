using UnityEngine;

namespace NewResourceSolution
{
    /// <summary>
    /// The intro comic: each tap shows the next page, and a tap on the last page completes it.
    /// </summary>
    public class UIComic : MonoBehaviour
    {
        public System.Action onComplete;

        [SerializeField]
        private GameObject[] m_pages = new GameObject[0];

        private int m_page;

        void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                m_page++;
                if (m_page < m_pages.Length)
                {
                    m_pages[m_page - 1].SetActive(false);
                    m_pages[m_page].SetActive(true);
                }
                else if (onComplete != null)
                {
                    onComplete();
                }
            }
        }
    }
}
