using System;

public partial class AdPayCallback
{
    private static AdPayCallback mInstance;

    /// <summary>
    /// Set by SetCallback and cleared after one successful payment.
    /// </summary>
    private Action<String> callback;
}
