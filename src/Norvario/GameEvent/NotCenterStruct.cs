/*
 * Holds one observer: the registering object and its callback taking an object argument.
 */
using System;

namespace Norvario.SDK
{
	//通知中心的观察者
	public struct NotCenterStruct
	{
		public object regTaget;
		public Action<object> action;
	}
}
