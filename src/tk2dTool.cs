/*
 * Finds the tk2dCamera for an object by walking up from its parent and checking each ancestor's
 * direct children, starting with the object itself and its siblings, and it returns the first
 * camera found; failing that, it returns the main camera's tk2dCamera, which may be null.
 */
using UnityEngine;

public static class tk2dTool {
    public static tk2dCamera GetCameraInHierachySiblingOrMainCamera(this GameObject self) {
        tk2dCamera viewCamera = null;

        Transform parent = self.transform.parent;
        while (null != parent) {
            // The inner break only leaves the foreach, so this check is what ends the walk once a
            // camera is found; the object's own children and objects at the top of the hierarchy
            // are never checked.
            if (null != viewCamera) {
                break;
            }


            foreach (Transform childTransform in parent) {
                viewCamera = childTransform.gameObject.GetComponent<tk2dCamera>();
                if (null != viewCamera) {
                    break;
                }
            }

            // 루프 갱신에 사용할 변수
            parent = parent.parent;
        }

        if (null == viewCamera && null != Camera.main) {
            viewCamera = Camera.main.GetComponent<tk2dCamera>();
        }

        return viewCamera;
    }
}
