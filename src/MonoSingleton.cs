using UnityEngine;

/// <summary>
/// Base of the scene singletons. Instance finds the live object when none is known yet, so a
/// script's Awake can reach a singleton whose own Awake has not run. Init runs once per
/// instance, from Awake or from the first lookup, whichever comes first.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T instance;
    private bool isInit;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance != null)
                {
                    instance.initOnce();
                }
            }
            return instance;
        }
    }

    protected virtual void Awake()
    {
        instance = (T)this;
        initOnce();
    }

    private void initOnce()
    {
        if (!isInit)
        {
            isInit = true;
            Init();
        }
    }

    /// <summary>
    /// Subclasses set themselves up here and call base.Init().
    /// </summary>
    public virtual void Init()
    {
    }
}
