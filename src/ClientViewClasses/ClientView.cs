/*
 * Replays a battle for a spectator from segments the server sends. AddSegment queues each segment
 * with its millisecond time. ModeSet(Begin) starts the clock once and tells the server the viewer
 * has entered. ProcessView, called repeatedly, releases each segment whose offset from the first
 * segment has passed, after BeginDelay seconds. It splits each released segment into
 * length-prefixed packets for GameNetwork.AddMessage. ViewBreak clears the queue and the
 * first-segment time, so the next session measures from its own first segment.
 */
using System;
using System.Collections.Generic;
using Game;

namespace ClientViewClasses
{
    /// <summary>
    /// 观战播放
    /// 观战服务器把战斗分段发来 (MSG_SERVER_VIEW_SHOW_SEG / ACT_SEG: 一个游戏时间和若干完整的游戏包).
    /// ModeSet(Begin): 观战客户端建好场景后通知服务器 (MSG_VIEW_PLAYER_ENTER) 并开始计时; ProcessView (每个固定帧)
    /// 在服务器的开始延时之后, 把段时间已到的每个包交给 GameNetwork.AddMessage; 战斗结束
    /// (MSG_SERVER_VIEW_END, End) 后不再收新段, 已收到的继续播放; ViewBreak 停止.
    /// </summary>
    public class ClientView
    {
        /// <summary>
        /// One received segment: Time is in milliseconds and Packets holds whole packets back to
        /// back.
        /// </summary>
        private class Segment
        {
            public uint Time;
            public byte[] Packets;
        }

        private ViewControlMode mMode = ViewControlMode.None;
        private List<Segment> mSegments = new List<Segment>();
        private float mBeginTime = 0;
        /// <summary>
        /// Playback times are offsets from this value, so the first segment plays as soon as the
        /// begin delay has passed.
        /// </summary>
        private uint mFirstSegmentTime = 0;
        private bool mHaveFirstSegment = false;

        /// <summary>服务器延时开始播放的秒数 (MSG_VIEW_BEGIN_DELAY)</summary>
        public ushort BeginDelay = 0;

        public void ModeSet(ViewControlMode NewMode)
        {
            // Only the change into Begin resets the clock and notifies the server; setting Begin
            // again keeps the first start time.
            if (NewMode == ViewControlMode.Begin && mMode != ViewControlMode.Begin)
            {
                mBeginTime = UnityEngine.Time.time;
                if (GameGloble.myNetwork != null)
                {
                    GameGloble.myNetwork.SendBasePacket(MsgType.MSG_VIEW_PLAYER_ENTER);
                }
            }
            mMode = NewMode;
        }

        /// <summary>
        /// 收到一个观战数据段
        /// </summary>
        public void AddSegment(uint Time, byte[] Packets)
        {
            if (mMode == ViewControlMode.End)
            {
                return;
            }
            if (!mHaveFirstSegment)
            {
                mHaveFirstSegment = true;
                mFirstSegmentTime = Time;
            }
            Segment seg = new Segment();
            seg.Time = Time;
            seg.Packets = Packets;
            mSegments.Add(seg);
        }

        public void ProcessView()
        {
            if ((mMode != ViewControlMode.Begin && mMode != ViewControlMode.End) || mSegments.Count == 0 || GameGloble.myNetwork == null)
            {
                return;
            }
            // Seconds of playback so far. Example: with BeginDelay 3, a first segment at 5000 ms
            // and a segment at 7500 ms, the segment needs (7500-5000)*0.001 = 2.5 <= elapsed, so
            // it plays 5.5 s after Begin.
            float elapsed = UnityEngine.Time.time - mBeginTime - BeginDelay;
            while (mSegments.Count > 0)
            {
                Segment seg = mSegments[0];
                if ((seg.Time - mFirstSegmentTime) * 0.001f > elapsed)
                {
                    break;
                }
                mSegments.RemoveAt(0);
                int offset = 0;
                while (offset + 4 <= seg.Packets.Length)
                {
                    // The 16-bit size is read in BitConverter's native byte order and counts the
                    // whole packet, its size field included. A size under 4, or one past the
                    // buffer end, stops this segment, and its remaining bytes are dropped because
                    // the segment was already removed.
                    int size = BitConverter.ToUInt16(seg.Packets, offset);
                    if (size < 4 || offset + size > seg.Packets.Length)
                    {
                        break;
                    }
                    byte[] packet = new byte[size];
                    Buffer.BlockCopy(seg.Packets, offset, packet, 0, size);
                    GameGloble.myNetwork.AddMessage(packet);
                    offset += size;
                }
            }
        }

        /// <summary>
        /// 中断观战
        /// </summary>
        public void ViewBreak()
        {
            mMode = ViewControlMode.None;
            mSegments.Clear();
            mHaveFirstSegment = false;
            BeginDelay = 0;
        }
    }
}
