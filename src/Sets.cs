/*
 * A multimap from each key to a list of values, kept in one dictionary whose lists are created on
 * the first Add for a key and dropped when their last value is removed.
 */
using System.Collections.Generic;

public class Sets<TKey, TValue> {
    /// <summary>
    /// Values under a key keep insertion order and may repeat, since Add never checks for
    /// duplicates.
    /// </summary>
    private Dictionary<TKey, List<TValue>> datas = new Dictionary<TKey, List<TValue>>();

    /// <summary>
    ///  키 목록을 순회
    /// </summary>
    public void ForEachKey(System.Action<TKey, List<TValue>> action) {
        datas.ForEach(
            pair => {
                action(pair.Key, pair.Value);
            }
        );
    }

    public void ForEachValue(System.Action<TValue> action) {
        datas.ForEach(
            pair => {
                pair.Value.ForEach(
                    value => { action(value); }
                    );
            }
            );
    }

    public void Clear() {
        datas.ForEach(
            pair => {
                pair.Value.Clear();
            }
        );
        datas.Clear();
    }

    /// <summary>
    /// 키 존재 여부
    /// </summary>
    public bool ContainsKey(TKey key) {
        if (false == datas.ContainsKey(key)) {
            return false;
        }

        List<TValue> values = datas[key];
        if (null == values) {
            return false;
        }

        // A key mapped to an empty list counts as absent, which matches Remove deleting keys whose
        // list becomes empty.
        return values.Count > 0;
    }

    /// <summary>
    ///  값 총가
    /// </summary>
    public void Add(TKey key, TValue value) {
        List<TValue> list = null;
        if (datas.ContainsKey(key)) {
            list = datas[key];
        }
        else {
            list = new List<TValue>();
            datas.Add(key, list);
        }

        list.Add(value);
    }

    /// <summary>
    ///  키에 연결된 값 제거
    /// </summary>
    public void Remove(TKey key, TValue value) {
        if (false == datas.ContainsKey(key)) {
            return;
        }

        List<TValue> list = datas[key];
        if (null == list || list.Count <= 0) {
            return;
        }

        // List.Remove drops only the first equal value, so a value added twice under one key needs
        // two calls.
        list.Remove(value);
        if (0 == list.Count) {
            datas.Remove(key);
        }
    }

    /// <summary>
    ///  키에 연결된 값 목록 반환
    /// </summary>
    public List<TValue> FindValus(TKey key) {
        if (false == ContainsKey(key)) {
            return null;
        }

        // The stored list itself is returned, so changes made by the caller alter the set; a
        // missing key gives null rather than an empty list.
        return datas[key];
    }
}
