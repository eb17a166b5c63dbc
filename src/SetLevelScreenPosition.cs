/*
 * At Start, restores the stored vertical anchored position from VariableHolder.levelScreenPos,
 * keeping x.
 */
using UnityEngine;

public class SetLevelScreenPosition : MonoBehaviour
{
    RectTransform rectTrans;

    void Start()
    {
        rectTrans = GetComponent<RectTransform>();
        Vector3 pos = rectTrans.anchoredPosition;
        pos.y = VariableHolder.levelScreenPos;
        rectTrans.anchoredPosition = pos;
    }
}
