using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// A pooled particle effect: placed, played, and given back to the pool when it has run.
    /// </summary>
    public class ParticlePoolObject : MonoBehaviour
    {
        /// <summary>Seconds the effect runs before it goes back to the pool.</summary>
        public float duration = 1f;

        /// <param name="color">Tint of the effect; particles are art here, so it is not applied.</param>
        public void Play(Vector3 position, Quaternion rotation, Color color, Transform parent = null, bool defaultRotation = false)
        {
            transform.SetParent(parent);
            transform.position = position;
            if (!defaultRotation)
            {
                transform.rotation = rotation;
            }
            ParticleSystem particle = GetComponent<ParticleSystem>();
            if (particle != null)
            {
                particle.Play();
            }
            CancelInvoke("ReturnToPool");
            Invoke("ReturnToPool", duration);
        }

        private void ReturnToPool()
        {
            ResourceManager.Instance.ReturnObjectToPool(gameObject);
        }
    }
}
