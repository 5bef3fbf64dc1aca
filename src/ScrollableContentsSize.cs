using UnityEngine;

// const sprite는 bounding box를 구할수 없기때문에. 이 스크립트를 통해 const에 컨텐츠 사이즈를 넣어주세여
public class ScrollableContentsSize : MonoBehaviour
{
    /// <summary>
    /// Content size in local units. Build copies x and y into the two ContentLength values.
    /// </summary>
    public Vector2 size;
}
