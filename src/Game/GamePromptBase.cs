using System;

namespace Game
{
	/// <summary>
	/// 提示基类
	/// </summary>
	public abstract class GamePromptBase : GameFXBase
	{
		/// <summary>
		/// 显示
		/// </summary>
		/// <param name="content">
		/// 文本
		/// </param>
		/// <param name="callback">
		/// 回调
		/// </param>
		/// <param name="delay">
		/// 延迟
		/// </param>
		public virtual void Show(string content, Action callback = null, float delay = 0.0f) { }
		/// <summary>
		/// 显示
		/// </summary>
		/// <param name="content">
		/// 文本
		/// </param>
		/// <param name="startY">
		/// 生成位置
		/// </param>
		/// <param name="callback">
		/// 回调
		/// </param>
		/// <param name="delay">
		/// 延迟
		/// </param>
		public virtual void Show(string content, float startY, Action callback = null, float delay=0.0f)
		{ 
		}
	}
}
