namespace UI {
    /// <summary>
    /// 皮肤对话框样式
    /// </summary>
    public enum SkinDialogStyle
    {
        /// <summary>
        /// Implicit values from 0; reordering changes any stored or compared style number.
        /// </summary>
        One,
        Two
    }
}
