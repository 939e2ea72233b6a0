namespace UI {
    /// <summary>
    /// 武器对话框样式
    /// </summary>
    public enum WeaponDialogStyle
    {
        /// <summary>
        /// Implicit values from 0, so keep the order when adding styles.
        /// </summary>
        One, Two
    }
}
