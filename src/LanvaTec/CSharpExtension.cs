namespace LanvaTec
{
    /// <summary>
    /// String扩展
    /// </summary>
    public static class CSharpExtension
    {
        #region 字符类型
        /// <summary>
        /// 判断字符串是否为空或者等于Null
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsNullOrEmpty(this string str)
        {
            // As an extension method this can be called on a null reference without throwing; null
            // and empty strings both return true.
            return string.IsNullOrEmpty(str);
        }

        /// <summary>
        /// 判断字符串是不为空
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsNotNullOrEmpty(this string str)
        {
            return !string.IsNullOrEmpty(str);
        }
        #endregion

    }
}
