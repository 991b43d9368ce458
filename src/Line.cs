using System;
using UnityEngine;

/// <summary>
/// The drawn line of a line drawer (XLineBase.line): its renderer, and whether it shows. The drawer
/// applies ShowLine to the renderer's object in LineUpdate.
/// </summary>
[Serializable]
public class Line
{
    public LineRenderer lineRenderer;
    public bool ShowLine;
}
