using ResumePlease.Interview.Document.Bhv;

/// <summary>
/// 放置区域事件委托
/// </summary>
public delegate void DropZoneEvent(bool isInside, CVDocumentBhv item);
