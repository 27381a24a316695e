using UnityEngine;

public class SceneSingletonRequireExisting<T> : MonoBehaviour where T : Component
{
    private static T instance;

    protected virtual void Awake()
    {
        if (instance != null)
        {
            // another instance of this scene singleton already exists
            // -> thus, discard this one
            MonoBehaviour.Destroy(this.gameObject);
            return;
        }
        instance = this.gameObject.GetComponent<T>();
    }

    public virtual void OnApplicationQuit()
    {
        if (instance == this)
        {
            // on application quitting, the "last" instance of the scene is destroyed or
            // set to null first. thus, reset it here to avoid accessing destroyed instances
            // later on, e.g. when resuming the application
            instance = null;
        }
    }

    public static bool DoesInstanceExist
    {
        get
        {
            return instance != null;
        }
    }

    public static T Instance
    {
        get
        {
            return instance;
        }
    }

    protected virtual void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
