namespace Common.Snackbar
{
    /// <summary>
    /// Short notices; shown by the toast root in its normal mode, queued the same way.
    /// </summary>
    public static class Root
    {
        public static void show(string mes, bool withQueue)
        {
            Toast.Root.show(Toast.Mode.Normal, mes, withQueue);
        }
    }
}
