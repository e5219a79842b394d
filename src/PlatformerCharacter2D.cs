/*
 * The character controller that Player requires. Each physics step it sets the body's horizontal
 * speed from the Horizontal axis and m_MaxSpeed, which Player rewrites with the effects (negative
 * reverses the controls), and jumps on the Jump button while the body is not moving vertically.
 * Sounds are handed on to the PlayerSoundManager on the same object.
 */
using UnityEngine;

namespace UnityStandardAssets._2D
{
    public class PlatformerCharacter2D : MonoBehaviour
    {
        public float m_MaxSpeed = 10f;
        public float m_JumpSpeed = 12f;

        private Rigidbody2D m_Rigidbody2D;
        private PlayerSoundManager m_SoundManager;

        private void Awake()
        {
            m_Rigidbody2D = GetComponent<Rigidbody2D>();
            m_SoundManager = GetComponent<PlayerSoundManager>();
        }

        private void FixedUpdate()
        {
            m_Rigidbody2D.velocity = new Vector2(Input.GetAxis("Horizontal") * m_MaxSpeed, m_Rigidbody2D.velocity.y);

            if (Input.GetButtonDown("Jump") && m_Rigidbody2D.velocity.y == 0)
            {
                m_Rigidbody2D.velocity = new Vector2(m_Rigidbody2D.velocity.x, m_JumpSpeed);
            }
        }

        public void Play(string key, bool loop, int source)
        {
            m_SoundManager.Play(key, loop, source);
        }
    }
}
