using System;

public partial class AdVedioCallBack
{
    private static AdVedioCallBack mInstance;

    /// <summary>
    /// Set by SetCallback and cleared after one watched video.
    /// </summary>
    private Action callback;
}
