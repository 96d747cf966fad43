/// <summary>
/// Cancelable event data whose Cancel flag starts false unless true is passed.
/// </summary>
internal sealed class CancelFlagEventArgs(bool cancel = false) : System.ComponentModel.CancelEventArgs(cancel)
{

}
