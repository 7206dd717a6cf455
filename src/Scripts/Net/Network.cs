using UnityEngine;
using System.Net.Sockets;
using System.Security.Cryptography;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Engines;

using BeldeTo;
using Game;
using GameEngine;
using Game.MessagePacket;

namespace Game
{
	/// <summary>
	/// 连接状态
	/// </summary>
	public enum NetworkStatus
	{
		/// <summary>
		/// Values run from 0 in declaration order, so inserting a member shifts every later value.
		/// IsConnIdle is 0 and is the default.
		/// </summary>
		IsConnIdle,					// 开始
		IsConnected,				// 连接成功
		IsConnAgainBegin,			// 开始重连
		IsConnAgainEnd,				// 重连成功
		IsConnFailed,				// 连接失败
		IsConnAgainFailed,			// 重连失败
		IsDisconnected,				// 网络断开
		IsDisconnNoAround,          // 不显示转圈机制断开
		IsConnKeeping,				// 保持连接中
		IsPlayRecord,				// 播放录像
		IsPlaySingleGame,			// 播放单机游戏录像
	}
}

namespace MyNetwork
{
    /// <summary>
    /// 断开连接事件
    /// </summary>
    /// <param name="showAround"></param>
    public delegate void OnDisconnected(bool showAround);

    /// <summary>
    /// 通知事件
    /// </summary>
    public delegate void OnNotifyEventWithStatus(bool status);

    public delegate void OnNotifyEvent();
}
