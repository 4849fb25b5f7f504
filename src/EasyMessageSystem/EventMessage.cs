namespace EasyMessageSystem
{
	/// <summary>
	/// 事件触发后发送给事件处理的参数.
	/// </summary>
	public sealed class EventMessage
	{
		//参数
		public object param;

		//构造方法
		public EventMessage ()
		{
		}

		/// <summary>
		/// Gets the param.
		/// </summary>
		/// <returns>The param.</returns>
		public T getParam<T> ()
		{
			// A null param gives default(T). Otherwise the cast throws if the stored type does not
			// match, so a boxed int cannot be read as long.
			if (this.param == null) {
				return default(T);
			}
			return (T)param;
		}
	}
}
