/*
 * Inst returns the cached T, else finds one in the scene, else adds T to a new GameObject named
 * after it; each Awake re-caches itself and survives scene loads.
 */
using UnityEngine;

public class GSingletonMono<T> : MonoBehaviour where T : GSingletonMono<T>
{
    private static T m_inst = null;

    public static T Inst
    {
        get
        {
            if (null == m_inst)
            {
                m_inst = FindObjectOfType<T>();

                if (null == m_inst)
                    m_inst = new GameObject(typeof(T).Name).AddComponent<T>();
            }

            return m_inst;
        }
    }

    public static bool IsValid()
    {
        return null != m_inst;
    }

    public virtual void Awake()
    {
        m_inst = this as T;
        DontDestroyOnLoad(gameObject);
    }
}
