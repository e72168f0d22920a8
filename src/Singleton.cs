/*
 * Three singleton bases share one pattern: a static field, read through an Instance property, that
 * builds the object on first use. MonoSingleton makes a new GameObject that survives scene loads.
 * MonoSingletonScene reuses a component already in the scene before making one. SingletonProvider
 * guards a plain new()-constructible object with a lock. The Unity bases call the virtual Init
 * after each lazy creation and clear the field when their own instance is destroyed or the
 * application quits.
 */
using UnityEngine;

/// <summary>
/// MonoSingleton对象
/// </summary>
/// <typeparam name="T"></typeparam>
public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T _instance;
    public static T Instance
    {
        get
        {
            // Unity's overloaded equality makes a destroyed instance compare equal to null, so
            // access after destruction builds a new object.
            if (_instance == null)
            {
                CreateInstance();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 创建实例（非线程安全）
    /// </summary>
    /// <returns></returns>
    public static GameObject CreateInstance()
    {
        // This never searches the scene, so an existing T there is not picked up.
        var ins = new GameObject("_Singleton_" + typeof(T));
        ins.AddComponent<T>();

        if (ins)
        {
            _instance = ins.GetComponent<T>();

            DontDestroyOnLoad(ins);

            if (_instance)
            {
                // Init runs after AddComponent has already run T's Awake, so it can rely on that
                // state.
                _instance.Init();
            }
        }

        return ins;
    }

    /// <summary>
    /// 调用此方法会初始化Instance字段
    /// </summary>
    public void _DummyCall() { }

    /// <summary>
    /// 是否已经存在实例
    /// </summary>
    /// <returns></returns>
    public static bool IsInstance()
    {
        return _instance != null;
    }

    /// <summary>
    /// 访问单例实例
    /// </summary>
    public static void AccessInstance()
    {
        Instance._DummyCall();
    }
    /// <summary>
    /// 清除引用
    /// </summary>
    public static void ClearInstance()
    {
        _instance = null;
    }
    /// <summary>
    /// 设置单例实例
    /// </summary>
    public static void SetInstance(T ins)
    {
        // Replaces the field without calling Init or checking for an existing instance.
        _instance = ins;
    }
    /// <summary>
    /// 销毁单例实例
    /// </summary>
    public static void DestroyInstance()
    {
        if (_instance != null)
        {
            // OnDestroy runs inside this call and already clears the field, and the next line
            // keeps it cleared either way.
            DestroyImmediate(_instance.gameObject);
            _instance = null;
        }
    }

    public virtual void Init() { }

    #region Unity API

    private void OnApplicationQuit()
    {
        _instance = null;
    }

    private void OnDestroy()
    {
        // Only the registered instance clears the field, so destroying another copy leaves the
        // registered one in place.
        if (_instance == this)
        {
            _instance = null;
        }
    }

    #endregion Unity API
}

/// <summary>
/// 场景内单例基类
/// </summary>
/// <typeparam name="T"></typeparam>
public abstract class MonoSingletonScene<T> : MonoBehaviour where T : MonoSingletonScene<T>
{

    private static T _instance;
    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                // An existing T in the loaded scenes is preferred. A new GameObject is made only
                // if none is found, and it is not kept across scene loads.
                _instance = FindObjectOfType(typeof(T)) as T;
                if (_instance == null)
                {
                    GameObject ins = new GameObject("_SingletonScene_" + typeof(T));
                    ins.AddComponent<T>();

                    if (ins) _instance = ins.GetComponent<T>();
                }

                // Init also runs on a found component, once each time the field is refilled.
                if (_instance) _instance.Init();
            }

            return _instance;
        }
    }

    /// <summary>
    /// 调用此方法会初始化Instance字段
    /// </summary>
    public void _DummyCall() { }

    /// <summary>
    /// 是否已经存在实例
    /// </summary>
    /// <returns></returns>
    public static bool IsInstance()
    {
        return _instance != null;
    }

    /// <summary>
    /// 访问单例实例
    /// </summary>
    public static void AccessInstance()
    {
        Instance._DummyCall();
    }

    public virtual void Init() { }

    #region Unity API

    private void OnApplicationQuit()
    {
        _instance = null;
    }

    private void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    #endregion Unity API
}

/// <summary>
/// 单例泛型类，通过SingletonProvider.Instance获得单例
/// </summary>
/// <typeparam name="T"></typeparam>
public sealed class SingletonProvider<T> where T : new()
{
    private SingletonProvider()
    {
    }

    private static T _instance;
    private static readonly object _synclock = new object();

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                // Double-checked locking: the outer test skips the lock once the field is set, and
                // the inner test stops two threads from both constructing.
                lock (_synclock)
                {
                    if (_instance == null)
                    {
                        _instance = new T();
                        Debug.Log("{0}：创建了单例对象" + typeof(T).Name);
                    }
                }
            }
            return _instance;
        }
        set
        {
            // The setter bypasses the lock and can replace or clear the instance.
            _instance = value;
        }
    }
}
