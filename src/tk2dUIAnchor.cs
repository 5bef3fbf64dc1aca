/*
 * Once, on Awake, shifts and optionally scales an object so it stays pinned to chosen screen edges
 * when the current tk2dCamera extents differ from its native extents. Later resolution changes are
 * not followed.
 */
using UnityEngine;

public class tk2dUIAnchor : MonoBehaviour {
    [System.Serializable]
    public class Snap {
        public bool left = false;
        public bool right = false;
        public bool top = false;
        public bool bottom = false;

        public Snap() {
        }
    };

    public tk2dCamera viewCamera;

    public Snap snap = new Snap();

    public float horizonRate = 1.0f;
    public float verticalRate = 1.0f;

    private void Awake() {
        if (null == viewCamera) {
            // A camera is taken from the hierarchy helper first, then by searching the whole
            // scene; if none is found the anchor does nothing.
            viewCamera = this.gameObject.GetCameraInHierachySiblingOrMainCamera();
            if (null == viewCamera) {
                viewCamera = FindObjectOfType(typeof(tk2dCamera)) as tk2dCamera;
                if (null == viewCamera) {
                    Debug.LogError("Fail to get tk2dCamera in " + this.name);
                    return;
                }
            }
        }

        // 해상도가 현재 네이티브와 같다면, 스냅이 필요 없다.
        if (viewCamera.ScreenExtents == viewCamera.NativeScreenExtents) {
            return;
        }

        // 네이티브 카메라와 현재 카메라의 RECT 차이 만큼을 보정해준다.
        Vector2 diffExtents = new Vector2(viewCamera.ScreenExtents.xMax, viewCamera.ScreenExtents.yMax) -
                              new Vector2(viewCamera.NativeScreenExtents.xMax, viewCamera.NativeScreenExtents.yMax);

        Vector3 resultPos = this.transform.position;
        // Left moves by minus the difference and right by plus it, so with both set the x shifts
        // cancel and only the scaling below applies.
        if (snap.left) {
            resultPos.x -= diffExtents.x * horizonRate;
        }

        if (snap.right) {
            resultPos.x += diffExtents.x * horizonRate;
        }

        if (snap.top) {
            resultPos.y += diffExtents.y * verticalRate;
        }

        if (snap.bottom) {
            resultPos.y -= diffExtents.y * verticalRate;
        }

        if (this.transform.position != resultPos) {
            this.transform.position = resultPos;
        }

        // 만일, 네이티브 화면비에 비해 현재 카메라 화면비가 높다면 그만큼 확대도 시켜준다.
        Vector3 resultScale = this.transform.localScale;
        if (snap.left && snap.right) {
            // With the same numbers and a rate of 1, 560 / 480 scales x by about 1.167.
            resultScale.x *= viewCamera.ScreenExtents.xMax / viewCamera.NativeScreenExtents.xMax * horizonRate;
        }

        if (snap.top && snap.bottom) {
            resultScale.y *= viewCamera.ScreenExtents.yMax / viewCamera.NativeScreenExtents.yMax * verticalRate;
        }

        // Snapping to all four edges keeps proportions by giving both axes the larger of the two
        // scale factors.
        if (snap.left && snap.right && snap.top && snap.bottom) {
            if (resultScale.x > resultScale.y) {
                resultScale.y = resultScale.x;
            } else {
                resultScale.x = resultScale.y;
            }
        }

        if (this.transform.localScale != resultScale) {
            this.transform.localScale = resultScale;
        }
    }
}
