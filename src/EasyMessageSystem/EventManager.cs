using System;
using System.Collections.Generic;

namespace EasyMessageSystem
{
	/// <summary>
	/// 事件管理.
	/// </summary>
	public class EventManager
	{
		//代表静态实例
		public static EventManager instance;

		static EventManager ()
		{
			//创建该类的静态实例
			instance = new EventManager ();
			//实例化保存事件与监听这事件列表的字典
			eventListeners = new Dictionary<string, Action<EventMessage>> ();
		}

		//事件列表
		static private Dictionary<string, Action<EventMessage>>	eventListeners;

		//构造方法
		public EventManager ()
		{
		}

		/// <summary>
		/// 注册监听指定名字的事件.
		/// </summary>
		/// <param name="eventName">Event name.</param>
		/// <param name="action">Action.</param>
		public void register (string eventName, Action<EventMessage> action)
		{
			// An event name is added with its first action.
			if (!eventListeners.ContainsKey (eventName)) {
				//如果该事件之前没有监听器，直接添加该事件处理
				eventListeners.Add (eventName, action);
			} else {
				// Removing before adding keeps each action subscribed at most once, so registering
				// twice does not make it run twice.
				eventListeners [eventName] -= action;
				eventListeners [eventName] += action;
			}
		}

		/// <summary>
		/// 取消监听指定名字的事件.
		/// </summary>
		/// <param name="eventName">Event name.</param>
		/// <param name="action">Action.</param>
		public void unregister (string eventName, Action<EventMessage> action)
		{
			if (eventListeners.ContainsKey (eventName)) {
				// The name stays in the dictionary even after its last action is removed. The
				// value becomes null, and notify checks for that.
				eventListeners [eventName] -= action;
			}
		}

		/// <summary>
		/// 通知所有监听指定名字的事件.
		/// </summary>
		/// <param name="eventName">Event name.</param>
		/// <param name="msg">Message.</param>
		public void notify (string eventName, EventMessage msg = null)
		{
			// An unknown name or no listeners does nothing. Listeners run synchronously in
			// registration order, and an exception in one skips the rest.
			if (eventListeners.ContainsKey (eventName) && eventListeners [eventName] != null) {
				//执行事件处理
				eventListeners [eventName] (msg);
			}
		}
	}
}
