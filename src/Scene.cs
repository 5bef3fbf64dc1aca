/*
 * Keeps three stacks of ScenePanel objects (the current scene with its back history, open popups
 * and open overlays), each a chain linked through panel.parent and topped by _activeScene,
 * _activePopup and _activeOverlay. Panels join a static key cache through Registe, or are
 * instantiated from a Resources prefab on first request, and start inactive. Showing a panel
 * pushes it onto its chain, raises its camera depth above the panels beneath it, binds data and
 * plays its enter tween; closing unlinks it and deactivates it once its leave tween finishes.
 * Level loads end in ReleaseLevel, which clears every chain while _sceneAccessable is false so
 * that tweens, deactivation, messages and camera toggling are skipped.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 1. 설정된 Scene 리스트 캐쉬(등록 해제 역할)
/// 2. UnityEngine.Resources로 prefab 생성 후 캐쉬된 SceneHandler를 체인 Load
/// 3. Key로 정해진 Scene, Popup, Overlay 로드
/// </summary>
#pragma warning disable 0649

public class Scene : SingletonMonoBehaviour<Scene>
{
    /// <summary>
    /// When arrangePosition is true, each panel with a camera is moved to (camera depth - layer
    /// base depth + 1) times its layer's offset, so stacked panels sit apart in world space.
    /// </summary>
    public bool arrangePosition = false;
    public Vector3 sceneOffset = new Vector3(-10, -10, 0f);
    public Vector3 popupOffset = new Vector3(10, 10, 0f);
    public Vector3 overlayOffset = new Vector3(-10, 10, 0f);
    /// <summary>
    /// Global switch for Escape handling in LateUpdate; each panel also has its own
    /// supportEscapeKey flag.
    /// </summary>
    public static bool supportEscapeKey = true;
    /// <summary>
    /// If this returns true, the Escape press counts as consumed and no popup or scene reacts to
    /// it.
    /// </summary>
    public static Func<bool> onEscapeKeyDown;
    public static IDirectorHandler iDirector = null;
    public static ISceneDirectorHandler iSceneDirector = null;
    /// <summary>
    /// Raised only by ShowPopup, not by SwitchPopup; onChangeScene is raised at the end of every
    /// scene change, Back included.
    /// </summary>
    public static System.Action<ScenePanel> onShowPopup;
    public static System.Action<ScenePanel> onChangeScene;
    public static System.Action onLoadLevelComplete;

    /// <summary>
    /// Each active field is the top of a chain in which panel.parent points to the panel beneath
    /// it, or for scenes to the previous scene.
    /// </summary>
    private ScenePanel _activeScene;
    private ScenePanel _activePopup;
    private ScenePanel _activeOverlay;
    /// <summary>
    /// Static, so registrations outlive the singleton and level loads; ReleaseLevel doesn't clear
    /// it and entries leave only through UnRegiste.
    /// </summary>
    private static Dictionary<string, ScenePanel> _sceneCache = new Dictionary<string, ScenePanel>();
    /// <summary>
    /// Holds loaded prefabs, not instances, so every CreateWidget call still instantiates a new
    /// copy.
    /// </summary>
    private static Dictionary<string, GameObject> _resourceCache = new Dictionary<string, GameObject>();

    // Scene Base Depth
    public static readonly float baseDepthSceneCamera = 10f;
    /// <summary>
    /// Each layer's cameras start at its base depth, and UpdateCameraDepth lifts a panel's camera
    /// one above any camera in its parent chain, so popups draw above scenes and overlays above
    /// both.
    /// </summary>
    public static readonly float baseDepthPopupCamera = 20f;
    public static readonly float baseDepthOverlayCamera = 50f;

    /// <summary>
    /// False only while ReleaseLevel runs; close callbacks capture it when they are created, so
    /// panels closed during release are never deactivated by a late tween callback.
    /// </summary>
    private static bool _sceneAccessable = true;

    protected override void Awake()
    {
        base.Awake();
        IsValid();
    }

    protected override void OnDestroy()
    {
        if (!IsValid()) return;

        ReleaseLevel();
        base.OnDestroy();
    }

    private static void ReBuildDebugPopupPanel()
	{
    }

    private static bool IsEscapeKeyDown
    {
        get
        {
            if (Input.GetKeyDown(KeyCode.Escape))
                return true;
            return false;
        }
    }

    /// <summary>
    /// Escape is handled in a fixed order: the onEscapeKeyDown hook, then the top popup, then the
    /// active scene, and at most one of them acts per press.
    /// </summary>
    private void LateUpdate()
    {
        if (!supportEscapeKey) return;

        if (!IsEscapeKeyDown) return;

        bool isExecute = false;
        if (onEscapeKeyDown != null)
        {
            isExecute = onEscapeKeyDown();
        }
        if (isExecute) return;

        // 하위 popup 부터 응답.
        if (null != _activePopup)
        {
            // A top popup that opts out of Escape also blocks the scene from going back.
            if (!_activePopup.supportEscapeKey) return;

            Scene.ClosePopup();
            return;
        }

        // active scene 응답.
        if (null == _activeScene) return;

        if (!_activeScene.supportEscapeKey) return;

        // Back does nothing when the active scene has no parent in its history.
        Scene.Back();
    }

    /// <summary>
    /// These static accessors read and write the singleton's instance fields, so every static
    /// method works on the one instance's state.
    /// </summary>
    public static ScenePanel activeScene
    {
        get { return SingletonMonoBehaviour<Scene>.Instance._activeScene; }
        private set { SingletonMonoBehaviour<Scene>.Instance._activeScene = value; }
    }
    public static ScenePanel activePopup
    {
        get { return SingletonMonoBehaviour<Scene>.Instance._activePopup; }
        private set { SingletonMonoBehaviour<Scene>.Instance._activePopup = value; }
    }
    public static ScenePanel activeOverlay
    {
        get { return SingletonMonoBehaviour<Scene>.Instance._activeOverlay; }
        private set { SingletonMonoBehaviour<Scene>.Instance._activeOverlay = value; }
    }

    // 해당 씬을 캐슁.            
    public static bool Registe( ScenePanel scene )
    {
        // A duplicate key is rejected: the first registered panel keeps the key, and the newcomer
        // is only deactivated.
        SingletonMonoBehaviour<Scene>.Instance.Idle();

        // 캐쉬된 씬인지 확인.
        if (_sceneCache.ContainsKey(scene.key))
        {
            Debug.LogError("Already Registed Scene : " + scene.key + " at " + scene.gameObject.GetNameInHierachy());
            scene.gameObject.SetActive(false);
            return false;
        }

        _sceneCache.Add(scene.key, scene);
        // Registered panels start hidden and become visible only when shown through ChangeScene,
        // ShowPopup, SwitchPopup or ShowOverlay.
        scene.gameObject.SetActive(false);

        return true;
    }

    // 해당 씬 캐쉬 제거.
    public static bool UnRegiste( ScenePanel scene )
    {
        // 캐쉬된 씬인지 확인.
        if (!_sceneCache.ContainsKey(scene.key))
        {
            // Removing a panel from the cache doesn't unlink it from any active chain.
            Debug.LogError("Already UnRegisted Scene : " + scene.key + " at " + scene.gameObject.GetNameInHierachy());
            scene.gameObject.SetActive(false);
            return false;
        }

        _sceneCache.Remove(scene.key);

        return true;
    }

    public static bool IsRegisted<T>() where T : ScenePanel
    {
        // The generic helpers look panels up by class name, so they work only when a panel's key
        // equals its type name.
        return IsRegisted(typeof(T).Name);
    }
    public static bool IsRegisted( string sceneName )
    {
        return _sceneCache.ContainsKey(sceneName);
    }

    // Level 변경 시에만 호출.
    private static void ReleaseLevel()
    {
        // Clearing the flag first makes the close calls below only unlink panels and call
        // handlers: no tweens, no SetActive(false), no OnFocus messages and no camera changes.
        _sceneAccessable = false;
        // 실제 close는 안하고 state만 초기화.
        while (null != activePopup)
        {
            // Each ClosePopup moves activePopup to the closed popup's parent, so the loop ends
            // when the chain is empty; popup close callbacks still run here.
            ClosePopup(activePopup);
        }

        // 실제 close는 안하고 state만 초기화.
        while (null != activeOverlay)
        {
            CloseOverlay(activeOverlay);
        }

        // With a null target, _ChangeScene only runs the leave step on the current scene and
        // returns before touching activeScene, which is why the fields are reset below.
        _ChangeScene(null);
        _sceneAccessable = true;

        activeScene = null;
        activePopup = null;
        activeOverlay = null;

        // Debug Pupup 재구성.

        ReBuildDebugPopupPanel();
    }

    public static IEnumerator WaitForRegiste<T>() where T : ScenePanel
    {
        yield return WaitForRegiste(typeof(T).Name);
    }

    public static IEnumerator WaitForRegiste( string name )
    {
        // Polls once per frame and has no timeout, so it waits forever for a key that never
        // registers.
        while (false == _sceneCache.ContainsKey(name))
        {
            yield return 0;
        }
    }

    private static T GetRegistedSceneContainer<T>() where T : ScenePanel
    {
        return GetRegistedSceneContainer(typeof(T).Name) as T;
    }

    private static ScenePanel GetRegistedSceneContainer( string name, bool autoLoad = true )
    {
        if (autoLoad && !IsRegisted(name))
        {
            // On a cache miss the prefab with the same name is instantiated without being kept in
            // _resourceCache; the lookup below succeeds only if that instance ended up in
            // _sceneCache under this name.
            GameObject sceneGO = CreateWidget(name, false);
            if (null != sceneGO)
            {
                sceneGO.name = name;
            }
        }

        if (!_sceneCache.ContainsKey(name))
        {
            Debug.LogError("Not exist Registed ScenePanel : " + name);
            return null;
        }

        ScenePanel container = _sceneCache[name];

        // Catches a key that is still present after its panel object was destroyed, since Unity
        // objects compare equal to null once destroyed.
        if (null == container)
        {
            Debug.LogError("ScenePanel can't be null: " + name);
            return null;
        }

        return container;
    }

    /// <summary>
    /// Runs the panel's ISceneHandler.OnEnter and then its optional enter tween; whichever path is
    /// taken, the callback is handed on exactly once, either fired directly or passed to the tween.
    /// </summary>
    public static void OnEnter(ScenePanel panel, Action callback)
    {
        if (null == panel)
        {
            callback.Fire();
            return;
        }

        ISceneHandler iScene = panel as ISceneHandler;
        if (null == iScene)
        {
            Debug.LogError("Not Implemented ISceneHandler : " + panel.key);
            callback.Fire();
            return;
        }

        if (null == SingletonMonoBehaviour<Scene>.Instance__NoCreate)
        {
            callback.Fire();
            return;
        }

        // The handler is notified even during ReleaseLevel; only the tween below is skipped then.
        iScene.OnEnter();

        if (!_sceneAccessable)
        {
            callback.Fire();
            return;
        }

        var iSceneTween = panel.gameObject.GetHandlerTyped<ISceneTweenHandler>();
        if (null == iSceneTween)
        {
            callback.Fire();
            return;
        }

        ((ISceneTweenHandler)iSceneTween).OnEnter(callback);
    }

    /// <summary>
    /// Mirrors OnEnter for leaving: ISceneHandler.OnLeave runs first, then the leave tween decides
    /// when the callback, which usually deactivates the panel, fires.
    /// </summary>
    public static void OnLeave(ScenePanel panel, Action callback, bool force = false)
    {
        if (null == panel)
        {
            callback.Fire();
            return;
        }

        ISceneHandler iScene = panel as ISceneHandler;
        if (null == iScene)
        {
            Debug.LogError("Not Implemented ISceneHandler : " + panel.key);
            callback.Fire();
            return;
        }

        if (null == SingletonMonoBehaviour<Scene>.Instance__NoCreate)
        {
            callback.Fire();
            return;
        }

        iScene.OnLeave();

        // With force set, the tween is skipped and the callback runs at once, which is how
        // ClosePopupAll closes popups without waiting.
        if (!_sceneAccessable || force)
        {
            callback.Fire();
            return;
        }

        var iSceneTween = panel.gameObject.GetHandlerTyped<ISceneTweenHandler>();
        if (null == iSceneTween)
        {
            callback.Fire();
            return;
        }

        ((ISceneTweenHandler)iSceneTween).OnLeave(callback);
    }

    /// <summary>
    /// Sends to every panel in the popup chain from the top down, then the whole scene history from
    /// the active scene back, then the overlay chain; nothing is sent while a level is being
    /// released.
    /// </summary>
    public static void SendMessageAll( string methodName, UnityEngine.Object value = null, SendMessageOptions options = SendMessageOptions.DontRequireReceiver )
    {
        if (!_sceneAccessable)
            return;

        // active scene & popup & overlay.
        ScenePanel panel = activePopup;
        for (; null != panel; panel = panel.parent)
        {
            panel.SendMessage(methodName, value, options);
        }

        panel = activeScene;
        for (; null != panel; panel = panel.parent)
        {
            panel.SendMessage(methodName, value, options);
        }

        panel = activeOverlay;
        for (; null != panel; panel = panel.parent)
        {
            panel.SendMessage(methodName, value, options);
        }
    }

    /// <summary>
    /// With the flag false this returns the top popup, or the active scene when no popup is open;
    /// with it true it returns the highest popup whose overlayContainer is set, falling back to the
    /// active scene.
    /// </summary>
    public static ScenePanel GetActivePanel(bool lookupOverlayContainer = false)
    {
        ScenePanel active = activePopup;
        for (; null != active; active = active.parent)
        {
            if (active.overlayContainer || !lookupOverlayContainer)
                break;
        }
        if (null != active)
        {
            return active;
        }

        return activeScene;
    }

    /// <summary>
    /// Walks from the given panel down its parent chain, enabling cameras until the first
    /// fullScreen panel with a camera and disabling every camera below it; for popups A over B
    /// (fullScreen) over C, A and B stay on and C goes off. The walk stays inside one chain, so
    /// popup calls never touch scene cameras.
    /// </summary>
    private static bool UpdateCameraActive( ScenePanel panel )
    {
        if (!_sceneAccessable) return false;

        bool active = true;

        var container = panel;
        while (container != null)
        {
            if (null != container.viewCamera)
            {
                container.viewCamera.gameObject.SetActive(active);
                if (container.fullScreen)
                {
                    active = false;
                }
            }

            container = container.parent;
        }

        return active;
    }

    /// <summary>
    /// The depth is the base depth or one more than the deepest camera in the parent chain,
    /// whichever is larger: a popup over one whose camera is at 20 gets 21, and a first popup gets
    /// 20.
    /// </summary>
    private static void UpdateCameraDepth( ScenePanel panel, float baseDepth )
    {
        if (null == panel) return;
        if (null == panel.viewCamera) return;

        float depth = baseDepth;
        for (ScenePanel iter = panel.parent; null != iter; iter = iter.parent)
        {
            if (null != iter.viewCamera)
            {
                depth = Mathf.Max(iter.viewCamera.GetComponent<Camera>().depth + 1f, depth);
            }
        }

        panel.viewCamera.GetComponent<Camera>().depth = depth;
    }

    public static T ChangeScene<T>( object param = null ) where T : ScenePanel
    {
        return ChangeScene(typeof(T).Name, param) as T;
    }

    public static ScenePanel ChangeScene( string name, object param = null )
    {
        return _ChangeScene(GetRegistedSceneContainer(name), param);
    }

    private static ScenePanel _ChangeScene( ScenePanel scene )
    {
        return _ChangeScene(scene, null);
    }

    /// <summary>
    /// The value of _sceneAccessable is captured now, so a leave tween that finishes later still
    /// follows the state at the moment of closing.
    /// </summary>
    private static void _CloseScene( ScenePanel last )
    {
        if (null == last) return;

        var prevValue = _sceneAccessable;
        OnLeave(last, () => {
            if (prevValue)
                last.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Leaves the current scene, then either stops (null target) or makes the target the active
    /// scene, binds param, enters it, refreshes focus and cameras and raises onChangeScene.
    /// </summary>
    private static ScenePanel _ChangeScene( ScenePanel scene, object param )
    {
        ScenePanel last = activeScene;
        _CloseScene(last);

        // Saves player preferences on every scene change, including the null change made by
        // ReleaseLevel.
        PlayerPrefs.Save();

        if (null == scene)
        {
            return null;
        }

        // check circular reference
        ScenePanel parent = activeScene;
        // Searches the current history for the target; with A then B then C active, going to B
        // finds it, so B keeps A as its parent and the history is not looped.
        for (; null != parent && parent != scene; parent = parent.parent)
        {
        }

        // Only a scene not already in the history gets the previous scene as its parent; a scene
        // found in it keeps its old parent, so the scenes above it drop out of the history.
        if (null == parent)
        {
            scene.parent = last;
        }

        activeScene = scene;
        scene.gameObject.SetActive(true);
        scene.modeType = ScenePanel.eModeType.Modaless;
        scene.panelType = ScenePanel.ePanelType.Scene;
        UpdateCameraDepth(scene, baseDepthSceneCamera);

        // For a scene camera at depth 11 and base 10, the position is 2 * sceneOffset, which is
        // (-20, -20, 0) with the default offset.
        if (null != scene.viewCamera && SingletonMonoBehaviour<Scene>.Instance.arrangePosition)
            scene.transform.position = (scene.viewCamera.GetComponent<Camera>().depth - baseDepthSceneCamera + 1) * SingletonMonoBehaviour<Scene>.Instance.sceneOffset;

        ISceneHandler iScene = scene as ISceneHandler;
        if (null != iScene)
        {
            iScene.DataBinding(param);
            OnEnter(scene, null);
        }
        else
        {
            Debug.LogError("Not Implemented ISceneHandler : " + scene.key);
        }

        // OnFocus goes to every panel in all three chains, with the focused panel as its value.
        SendMessageAll("OnFocus", GetActivePanel(true));

        // 카메라 우선순위 재정렬.
        UpdateCameraActive(activeScene);

        // 이벤트 팬딩 호출.
        onChangeScene.Fire(scene);

        return scene;
    }

    public static void Back()
    {
        Back(null);
    }

    public static void Back( object param )
    {
        // Changes to the parent scene; because that parent is found in the history, its own parent
        // link is kept and further Back calls keep going down the history.
        if (null == activeScene || null == activeScene.parent) return;

        _ChangeScene(activeScene.parent, param);
    }

    /// <summary>
    /// Cuts the history below the active scene, so Back does nothing until another scene change
    /// adds a parent.
    /// </summary>
    public static void ResetSceneHistory()
    {
        if (null == activeScene) return;

        activeScene.parent = null;
    }

    /// <summary>
    /// Checks the active scene first, then the popup chain, then the overlay chain, and returns
    /// null when the name is in none of them.
    /// </summary>
    public static ScenePanel GetVisiblePanel( string name )
    {
        if (activeScene.key.Equals(name))
            return activeScene;

        ScenePanel popupPanel = GetVisiblePopup(name);
        if (null != popupPanel)
        {
            return popupPanel;
        }

        return GetVisibleOverlay(name);
    }

    public static T GetVisiblePopup<T>() where T : ScenePanel
    {
        return GetVisiblePopup(typeof(T).Name) as T;
    }

    /// <summary>
    /// Returns the first popup from the top whose key matches, or null when the chain has none.
    /// </summary>
    public static ScenePanel GetVisiblePopup( string name )
    {
        ScenePanel iter = activePopup;
        for (; null != iter && !iter.key.Equals(name); iter = iter.parent)
            ;
        return iter;
    }

    public static T SwitchPopup<T>( object param = null ) where T : ScenePanel
    {
        return SwitchPopup(typeof(T).Name, param) as T;
    }

    /// <summary>
    /// Replaces the top popup with the named one; it needs an open popup and does nothing when the
    /// named panel is missing or is already on top.
    /// </summary>
    public static ScenePanel SwitchPopup( string name, object param = null )
    {
        if (null == activePopup)
            return null;

        ScenePanel scene = GetRegistedSceneContainer(name);

        ScenePanel prev = activePopup;
        if (null == scene || scene == prev)
        {
            return null;
        }

        // The old popup is unlinked and its leave step starts, but its close callback is not
        // called; it is moved to the new popup below.
        _ClosePopupTask(prev, false);

        var onClose = prev.callback;
        // If the named popup is already deeper in the chain, it only gets new data and isn't moved
        // to the top, and the replaced popup stays closed.
        if (null != GetVisiblePopup(name))
        {
            ISceneHandler iScene = scene as ISceneHandler;
            if (null != iScene)
            {
                iScene.DataBinding(param);
            }

            return scene;
        }

        scene.callback = onClose;
        _ShowPopupTask(scene, param);

        if (scene.overlayContainer)
        {
            SendMessageAll("OnFocus", GetActivePanel(true));
        }

        ReBuildDebugPopupPanel();

        UpdateCameraActive(activePopup);
        return scene;
    }

    public static T ShowPopup<T>( object param = null, Action<object> onClose = null ) where T : ScenePanel
    {
        return ShowPopup(typeof(T).Name, param, onClose) as T;
    }

    public static ScenePanel ShowPopup( string name, Action<object> onClose )
    {
        return ShowPopup(name, null, onClose);
    }

    /// <summary>
    /// A popup already in the chain is only rebound with param and returns without moving to the
    /// top or changing its close callback.
    /// </summary>
    public static ScenePanel ShowPopup( string name, object param = null, Action<object> onClose = null )
    {
        ScenePanel scene = GetRegistedSceneContainer(name);
        if (null == scene)
        {
            return null;
        }

        if (null != GetVisiblePopup(name))
        {
            ISceneHandler iScene = scene as ISceneHandler;
            if (null != iScene)
            {
                iScene.DataBinding(param);
            }

            return scene;
        }

        scene.callback = onClose;
        _ShowPopupTask(scene, param);

        // Only popups flagged as overlay containers change the result of GetActivePanel(true), so
        // only they trigger a focus refresh.
        if (scene.overlayContainer)
        {
            SendMessageAll("OnFocus", GetActivePanel(true));
        }

        ReBuildDebugPopupPanel();

        UpdateCameraActive(activePopup);

        onShowPopup.Fire(scene);
        return scene;
    }

    /// <summary>
    /// Pushes the popup onto the chain before the camera depth is computed, so its depth is taken
    /// from the popups it now sits on.
    /// </summary>
    private static void _ShowPopupTask( ScenePanel popup, object param )
    {
        popup.parent = activePopup;
        activePopup = popup;

        // 씬 자료구조에 직접 연관
        popup.gameObject.SetActive(true);
        popup.modeType = ScenePanel.eModeType.Modal;
        popup.panelType = ScenePanel.ePanelType.Popup;
        UpdateCameraDepth(popup, baseDepthPopupCamera);

        if (null != popup.viewCamera && SingletonMonoBehaviour<Scene>.Instance.arrangePosition)
            popup.transform.position = (popup.viewCamera.GetComponent<Camera>().depth - baseDepthPopupCamera + 1) * SingletonMonoBehaviour<Scene>.Instance.popupOffset;

        ISceneHandler iScene = popup as ISceneHandler;
        if (null != iScene)
        {
            iScene.DataBinding(param);
            OnEnter(popup, null);
        }
        else
        {
            Debug.LogError("Not Implemented ISceneHandler : " + popup.key);
        }
    }

    /// <summary>
    /// Forces each close, skipping leave tweens, and repeats until ClosePopup finds no active popup
    /// and returns false.
    /// </summary>
    public static bool ClosePopupAll()
    {
        while (ClosePopup(null, null, true));

        return true;
    }

    public static bool ClosePopup<T>( object param = null ) where T : ScenePanel
    {
        T popup = GetVisiblePopup<T>();
        if (null == popup)
        {
            return false;
        }

        return ClosePopup(popup, param);
    }

    /// <summary>
    /// A null popup means the top one; closing requires at least one open popup.
    /// </summary>
    public static bool ClosePopup( ScenePanel popup = null, object param = null, bool force = false )
    {
        if (null == activePopup)
        {
            return false;
        }

        if (null == popup)
        {
            popup = activePopup;
        }

        return _ClosePopup(popup, param, force);
    }

    private static bool _ClosePopup( ScenePanel popup )
    {
        return _ClosePopup(popup, null, false);
    }

    private static bool _ClosePopup( ScenePanel popup, object param, bool force )
    {
        _ClosePopupTask(popup, force);

        // The close callback receives param after the popup is unlinked, so a callback that opens
        // another popup stacks it on the remaining chain.
        if (null != popup && null != popup.callback)
        {
            popup.callback(param);
        }

        SendMessageAll("OnFocus", GetActivePanel(true));

        ReBuildDebugPopupPanel();

        UpdateCameraActive(activePopup);
        return true;
    }

    /// <summary>
    /// Unlinks the popup from anywhere in the chain: the top moves activePopup down, and a deeper
    /// popup is bypassed by pointing the child above it at its parent.
    /// </summary>
    private static void _ClosePopupTask( ScenePanel popup, bool force = false )
    {
        if (activePopup == popup)
        {
            activePopup = popup.parent;
        }
        else
        {
            ScenePanel child = activePopup;
            for (; null != child && popup != child.parent; child = child.parent)
            {
            }
            // A popup not in the chain is left untouched and no leave step runs.
            if (null == child)
            {
                return;
            }

            child.parent = popup.parent;
        }
        // Clearing the parent keeps a later push from inheriting a stale link.
        popup.parent = null;

        bool prevValue = _sceneAccessable;
        OnLeave(popup,
            () =>
            {
                if (prevValue)
                    popup.gameObject.SetActive(false);
            }, force);
    }

    public static T GetVisibleOverlay<T>() where T : ScenePanel
    {
        return GetVisibleOverlay(typeof(T).Name) as T;
    }

    public static ScenePanel GetVisibleOverlay( string name )
    {
        ScenePanel iter = activeOverlay;
        for (; null != iter && !iter.key.Equals(name); iter = iter.parent)
            ;
        return iter;
    }

    public static T ShowOverlay<T>( object param = null, ScenePanel parent = null ) where T : ScenePanel
    {
        return ShowOverlay(typeof(T).Name, param, parent) as T;
    }

    /// <summary>
    /// Shows the overlay or rebinds it if already shown, then, when the overlay has no camera of
    /// its own, moves it to the position of parent or of the current active panel.
    /// </summary>
    public static ScenePanel ShowOverlay( string name, object param = null, ScenePanel parent = null )
    {
        ScenePanel scene = GetRegistedSceneContainer(name);
        if (null == scene)
        {
            return null;
        }

        if (null != GetVisibleOverlay(name))
        {
            ISceneHandler iScene = scene as ISceneHandler;
            if (null != iScene)
            {
                iScene.DataBinding(param);
            }
        }
        else
        {
            _ShowOverlayTask(scene, param);
        }

        // 레벨 위치 보정.
        if (null == parent)
        {
            parent = GetActivePanel(true);
        }
        if (null == scene.viewCamera && null != parent)
        {
            scene.transform.position = parent.transform.position;
        }

        return scene;
    }

    /// <summary>
    /// Same push as _ShowPopupTask but on the overlay chain, with overlay depth and offset and a
    /// modeless mode.
    /// </summary>
    private static void _ShowOverlayTask( ScenePanel overlay, object param )
    {
        overlay.parent = activeOverlay;
        activeOverlay = overlay;

        // 씬 자료구조에 직접 연관
        overlay.gameObject.SetActive(true);
        overlay.modeType = ScenePanel.eModeType.Modaless;
        overlay.panelType = ScenePanel.ePanelType.Overlay;
        UpdateCameraDepth(overlay, baseDepthOverlayCamera);

        if (null != overlay.viewCamera && SingletonMonoBehaviour<Scene>.Instance.arrangePosition)
            overlay.transform.position = (overlay.viewCamera.GetComponent<Camera>().depth - baseDepthOverlayCamera + 1) * SingletonMonoBehaviour<Scene>.Instance.overlayOffset;

        ISceneHandler iScene = overlay as ISceneHandler;
        if (null != iScene)
        {
            iScene.DataBinding(param);
            OnEnter(overlay, null);
        }
        else
        {
            Debug.LogError("Not Implemented ISceneHandler : " + overlay.key);
        }
    }

    /// <summary>
    /// CloseOverlay with no argument closes the top overlay and returns false once none are left,
    /// which ends the loop.
    /// </summary>
    public static bool CloseOverlayAll()
    {
        while (CloseOverlay());

        return true;
    }

    public static bool CloseOverlay( string name, object param = null )
    {
        ScenePanel overlay = GetVisibleOverlay(name);
        if (null == overlay)
        {
            return false;
        }

        return CloseOverlay(overlay, param);
    }

    public static bool CloseOverlay<T>( object param = null ) where T : ScenePanel
    {
        T overlay = GetVisibleOverlay<T>();
        if (null == overlay)
        {
            return false;
        }

        return CloseOverlay(overlay, param);
    }

    public static bool CloseOverlay( ScenePanel overlay = null, object param = null )
    {
        if (null == activeOverlay)
        {
            return false;
        }

        if (null == overlay)
        {
            overlay = activeOverlay;
        }

        return _CloseOverlay(overlay, param);
    }

    private static bool _CloseOverlay( ScenePanel overlay )
    {
        return _CloseOverlay(overlay, null);
    }

    /// <summary>
    /// Unlike popup closing, this calls no callback, sends no OnFocus and doesn't update cameras;
    /// param is not used.
    /// </summary>
    private static bool _CloseOverlay( ScenePanel overlay, object param )
    {
        _CloseOverlayTask(overlay);

        return true;
    }

    /// <summary>
    /// Unlinks the overlay the same way _ClosePopupTask does for popups, then deactivates it after
    /// its leave tween unless a level release is running.
    /// </summary>
    private static void _CloseOverlayTask( ScenePanel overlay )
    {
        if (activeOverlay == overlay)
        {
            activeOverlay = overlay.parent;
        }
        else
        {
            ScenePanel child = activeOverlay;
            for (; null != child && overlay != child.parent; child = child.parent)
            {
            }
            if (null == child)
            {
                return;
            }

            child.parent = overlay.parent;
        }
        overlay.parent = null;

        bool prevValue = _sceneAccessable;
        OnLeave(overlay,
            () =>
            {
                if (prevValue)
                    overlay.gameObject.SetActive(false);
            });
    }

    /// <summary>
    /// The coroutine runs on the singleton, so it continues only while that instance exists.
    /// </summary>
    public static void LoadLevel( string levelName, Action onLoaded = null )
    {
        SingletonMonoBehaviour<Scene>.Instance.StartCoroutine(CoLoadLevel(levelName, onLoaded));
    }

    private static IEnumerator CoLoadLevel( string levelName, Action onLoaded )
    {
        Application.LoadLevel(levelName);
        // Application.LoadLevel finishes at the end of the frame, so waiting for it lets the new
        // level load before assets are unloaded and panel state is released.
        yield return new WaitForEndOfFrame();
        Resources.UnloadUnusedAssets();

        ReleaseLevel();

        onLoaded.Fire();
    }

    public static void LoadLevelAsync( string levelName )
    {
        LoadLevelAsync(levelName, null);
    }

    public static void LoadLevelAsync( string levelName, Action<float> onLoading )
    {
        LoadLevelAsync(levelName, onLoading, null);
    }

    public static void LoadLevelAsync( string levelName, Action<float> onLoadProgress, Action onLoaded )
    {
        SingletonMonoBehaviour<Scene>.Instance.StartCoroutine(CoLoadLevelAsyncProgress(levelName, onLoadProgress, onLoaded));
    }

    /// <summary>
    /// Holds scene activation back while loading, reports progress, then activates the level,
    /// releases panel state and calls onLoaded.
    /// </summary>
    private static IEnumerator CoLoadLevelAsyncProgress( string levelName, Action<float> onLoadProgress, Action onLoaded )
    {
        onLoadProgress.Fire(0);

        Resources.UnloadUnusedAssets();
        yield return 0;

        bool allowSceneActivation = false;
        AsyncOperation async = Application.LoadLevelAsync(levelName);
        async.allowSceneActivation = allowSceneActivation;

        float progress = 0f;
        while (true)
        {
            // With activation held, Unity's progress stops at 0.9, so it is scaled by 1.1 to near
            // 1; a raw 0.45 is reported as 0.495 and 0.9 as 0.99.
            progress = allowSceneActivation ? (async.progress) : (async.progress * 1.1f);
            onLoadProgress.Fire(progress);

            if ((allowSceneActivation && async.isDone) || (!allowSceneActivation && async.progress >= 0.9f))
                break;

            yield return 0;
        }

        // Activation is allowed only after loading reaches 0.9, and yielding the operation waits
        // until the level is active.
        if (!allowSceneActivation)
        {
            async.allowSceneActivation = true;
            yield return async;
        }
        Resources.UnloadUnusedAssets();

        ReleaseLevel();

        onLoaded.Fire();
    }

    /// <summary>
    /// Looks in the prefab cache, then Resources; a prefab found in Resources is cached only when
    /// cache is true. Each call returns a new instance, or null with an error when no prefab or
    /// instance is found.
    /// </summary>
    public static GameObject CreateWidget( string name, bool cache = true )
    {
        GameObject go = null;
        if (_resourceCache.ContainsKey(name))
        {
            go = _resourceCache[name];
        }
        else
        {
            go = Resources.Load(name) as GameObject;
            if (go != null)
            {
                if (cache)
                {
                    _resourceCache[name] = go;
                }
            }
        }

        if (null == go)
        {
            Debug.LogError(name + ".prefab found in Resources!");
            return null;
        }

        // Instantiates a copy, leaving the cached prefab asset untouched.
        var obj = Instantiate(go) as GameObject;
        if (obj == null)
        {
            Debug.LogError("CreateWidget Fail : " + name);
            return null;
        }

        return obj;
    }
}
