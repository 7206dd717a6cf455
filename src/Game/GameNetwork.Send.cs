/*
 * Builds and sends the client's outgoing TCP messages and handles a few incoming actor updates, as
 * one part of the partial GameNetwork class. The messages built here start with a two-byte size
 * field and then a two-byte message type, both written with BitConverter, and are handed to
 * tcpClient.Send. A message is either written field by field into a PacketBuffer, with the size as
 * a hand-counted constant or length expression, or built from a MessagePacket struct whose size
 * comes from Marshal.SizeOf and whose bytes come from MyCommon.StructToBytesArray. Account
 * messages go through DoMyEncrypt with EncryptKey and are sent only while UILoginGlobal.CryptIsOk
 * is true. Move and chase messages mask their coordinates and time with EncryptKey and the sync
 * fields under SyncTimeLocker, and the handlers read netMessage.mBuffer as the current incoming
 * message.
 */
using System;
using System.Text;
using UnityEngine;
using System.Runtime.InteropServices;
using GameEngine;
using GameUI;
using MyNetwork;
using GUIGlobal;

namespace Game
{
    public partial class GameNetwork
    {            
        #region 角色回调函数集合
        /// <summary>
        /// Reads a PktObjectWord from the incoming buffer and sets that actor's health-bar shield
        /// to the word value. If FindActor returns null for the id, the message is dropped.
        /// </summary>
        private void HandleObjectShieldValue()
        {
            // The new struct only supplies GetType() for BytesToStruct; the next line replaces its
            // value.
            MessagePacket.PktObjectWord item=new MessagePacket.PktObjectWord();
            item = (MessagePacket.PktObjectWord)MyCommon.BytesToStruct(netMessage.mBuffer, item.GetType());
            ActorController Actor= GameGloble.FindActor(item.objID);
            if (Actor!=null)
            {
                Actor.HealthBar.SetShield(item.word);
            }            		
        }

        /// <summary>
        /// Uses the same PktObjectWord layout as the shield-value handler, but passes the word to
        /// DecShield instead of SetShield.
        /// </summary>
        private void handleObjectRemoveShield()
        {
            MessagePacket.PktObjectWord item = new MessagePacket.PktObjectWord();
            item = (MessagePacket.PktObjectWord)MyCommon.BytesToStruct(netMessage.mBuffer, item.GetType());			
            ActorController Actor = GameGloble.FindActor(item.objID);
            if (Actor!= null)
            {
                Actor.HealthBar.DecShield(item.word);
            }           			
        }        
        
        /// <summary>
        /// The transform is applied only when both the actor id and the role id in the word
        /// resolve; if either lookup returns null, nothing changes.
        /// </summary>
        private void HandleObjectTransform()
        {
            MessagePacket.PktObjectWord item = new MessagePacket.PktObjectWord();
            item = (MessagePacket.PktObjectWord)MyCommon.BytesToStruct(netMessage.mBuffer, item.GetType());
            ActorController Actor = GameGloble.FindActor(item.objID);
            if (Actor != null)
            {
                TyRole Role=RoleList.FindRole(item.word);
                if (Role != null)
                {
                    Actor.TransformRole(Role);
                }
            }
        }

        /// <summary>
        /// Uses the shorter PktObjectNotify layout, which carries only the object id, and calls
        /// CancelTransform on that actor.
        /// </summary>
        private void HandleObjectCancelTransform()
        {
            MessagePacket.PktObjectNotify item = new MessagePacket.PktObjectNotify();
            item = (MessagePacket.PktObjectNotify)MyCommon.BytesToStruct(netMessage.mBuffer, item.GetType());
            GameEngine.ActorController source = GameGloble.FindActor(item.objID);
            if (source != null)
            { 
                source.CancelTransform();
            }
        }
        #endregion
        #region 数值发送包
        /// <summary>
        /// Sends a header-only message: size 4 (two size bytes plus two type bytes) and the given
        /// type.
        /// </summary>
        public void SendBasePacket(ushort ID)
        {
            PacketBuffer buffer = new PacketBuffer(5);
            buffer.AddBytes(BitConverter.GetBytes(Convert.ToUInt16((ushort) 4)));
            buffer.AddBytes(BitConverter.GetBytes(Convert.ToUInt16(ID)));
            this.tcpClient.Send(buffer);
        }

        /// <summary>
        /// Size 10 counts the 4 header bytes, a 4-byte float holding the client's Time.time, and a
        /// 2-byte ping value.
        /// </summary>
        public void SendPingPacket()
        {
            // pingValue is cast only when it is positive; zero or below is sent as 0.
            ushort num = 0;
            if (this.pingValue > 0)
            {
                num = (ushort)this.pingValue;
            }
            PacketBuffer buffer = new PacketBuffer(0x10);
            buffer.AddBytes(BitConverter.GetBytes(Convert.ToUInt16((ushort) 10)));
            buffer.AddBytes(BitConverter.GetBytes(Convert.ToUInt16((ushort) 3)));
            buffer.AddBytes(BitConverter.GetBytes(Convert.ToSingle(Time.time)));
            buffer.AddBytes(BitConverter.GetBytes(Convert.ToUInt16(num)));
            this.tcpClient.Send(buffer);
        }
        #endregion

        #region 客户端系统
        /// <summary>
        /// Sends the server a fixed sequence of length-prefixed UTF-8 strings, mixed with raw
        /// 4-byte ints and floats from SystemInfo and Screen. The receiver depends on this field
        /// order.
        /// </summary>
        public void SendDeviceInfo()
        {
            PacketBuffer pb = new PacketBuffer(512);
            // The size field starts as a placeholder of 1. It is overwritten at the end, because
            // the string byte lengths are known only after encoding.
            pb.AddBytes(System.BitConverter.GetBytes((ushort)1));
            pb.AddBytes(BitConverter.GetBytes((ushort)20));
            
            //设备类型
            string sText = UIService.GetLengthUTFString(UnityEngine.SystemInfo.deviceType.ToString(), 20);
            // Each string is trimmed by GetLengthUTFString to its limit, encoded as UTF-8, and
            // written as one length byte followed by the bytes. Because the length is cast to
            // byte, a field's encoded bytes must stay under 256.
            byte[] @sbyte = System.Text.Encoding.UTF8.GetBytes(sText);
            //长度
            pb.AddByte((byte)@sbyte.Length);
            pb.AddBytes(@sbyte);
            //设备ID型
            sText = UIService.GetLengthUTFString(UnityEngine.SystemInfo.deviceModel, 60);
            @sbyte = System.Text.Encoding.UTF8.GetBytes(sText);
            //长度
            pb.AddByte((byte)@sbyte.Length);
            pb.AddBytes(@sbyte);
            //设备标识
            sText = UIService.GetLengthUTFString(UnityEngine.SystemInfo.deviceUniqueIdentifier, 60);
            @sbyte = System.Text.Encoding.UTF8.GetBytes(sText);
            //长度
            pb.AddByte((byte)@sbyte.Length);
            pb.AddBytes(@sbyte);
            //图卡型号
            sText = UIService.GetLengthUTFString(UnityEngine.SystemInfo.graphicsDeviceName, 45);
            @sbyte = System.Text.Encoding.UTF8.GetBytes(sText);
            //长度
            pb.AddByte((byte)@sbyte.Length);
            pb.AddBytes(@sbyte);

            // graphicsMemorySize is an int, so BitConverter writes 4 raw bytes with no length
            // prefix. The memory, processor count and screen size fields below are written the
            // same way.
            pb.AddBytes(BitConverter.GetBytes(UnityEngine.SystemInfo.graphicsMemorySize));

            // The operating system text comes from this class's own operatingSystem field, not
            // from SystemInfo.
            sText = UIService.GetLengthUTFString(this.operatingSystem, 45);
            @sbyte = System.Text.Encoding.UTF8.GetBytes(sText);
            //长度
            pb.AddByte((byte)@sbyte.Length);
            pb.AddBytes(@sbyte);

            pb.AddBytes(System.BitConverter.GetBytes(UnityEngine.SystemInfo.systemMemorySize));

            sText = UIService.GetLengthUTFString(UnityEngine.SystemInfo.processorType, 45);
            @sbyte = System.Text.Encoding.UTF8.GetBytes(sText);
            //长度
            pb.AddByte((byte)@sbyte.Length);
            pb.AddBytes(@sbyte);

            pb.AddBytes(System.BitConverter.GetBytes(UnityEngine.SystemInfo.processorCount));

            // Width and height follow each other as two 4-byte ints.
            pb.AddBytes(BitConverter.GetBytes(Screen.width));
            pb.AddBytes(BitConverter.GetBytes(Screen.height));

            sText = UIService.GetLengthUTFString(UIGlobal.Version, 64);
            @sbyte = System.Text.Encoding.UTF8.GetBytes(sText);
            //长度
            pb.AddByte((byte)@sbyte.Length);
            pb.AddBytes(@sbyte);

            // Only ReachableViaLocalAreaNetwork is reported as "Wi-Fi". Every other state,
            // including NotReachable, is reported as "Mobile Internet".
            if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
            {
                //wifi
                sText = UIService.GetLengthUTFString("Wi-Fi", 64);
            }
            else
            {
                //互联网
                sText = UIService.GetLengthUTFString("Mobile Internet", 64);
            }
            
            @sbyte = System.Text.Encoding.UTF8.GetBytes(sText);
            //长度
            pb.AddByte((byte)@sbyte.Length);
            pb.AddBytes(@sbyte);

            // This slot is filled with a fixed text, so every device sends the same value here.
            sText = UIService.GetLengthUTFString("Unkown", 64);
            @sbyte = System.Text.Encoding.UTF8.GetBytes(sText);
            //长度
            pb.AddByte((byte)@sbyte.Length);
            pb.AddBytes(@sbyte);

            // Screen.dpi is a float, so this adds 4 bytes; Unity returns 0 when it cannot
            // determine the density.
            pb.AddBytes(BitConverter.GetBytes(Screen.dpi));

            sText = UIService.GetLengthUTFString(UnityEngine.SystemInfo.graphicsDeviceID.ToString(), 64);
            @sbyte = System.Text.Encoding.UTF8.GetBytes(sText);
            //长度
            pb.AddByte((byte)@sbyte.Length);
            pb.AddBytes(@sbyte);

            // The real length is written low byte first, the order BitConverter uses on
            // little-endian hosts. Example: 300 bytes becomes 0x2C, then 0x01. The patch happens
            // before XORMessage, so that step already sees the true size.
            int iLen=pb.Length;
            pb.mBuffer[0] = (byte)(iLen & 0x0FF);
            pb.mBuffer[1] = (byte)(iLen >> 8);
            pb.XORMessage();
            tcpClient.Send(pb);
        }

        /// <summary>
        /// Size 6 covers the 4 header bytes plus one extra ushort sent after the type.
        /// </summary>
        public void SendHandsShake()
        {
            PacketBuffer pb = new PacketBuffer(7);
            pb.AddBytes(BitConverter.GetBytes((ushort)6));
            pb.AddBytes(BitConverter.GetBytes((ushort)19));
            pb.AddBytes(BitConverter.GetBytes((ushort)47));
            tcpClient.Send(pb);                        
        }
        #endregion
        #region 账号相关数据包
        /// <summary>
        /// Returns without sending unless UILoginGlobal.CryptIsOk is set, so calls made earlier are
        /// dropped, not queued.
        /// </summary>
        public void SendRegistAccount(string Account, string Password,string SuperPW)
        {
            if (UILoginGlobal.CryptIsOk == false) return;
            PacketBuffer pb = new PacketBuffer(64);
            // 57 = 4 header bytes + 21 for the account field + 16 for each MD5 field; these are
            // the widths this size assumes.
            pb.AddBytes(System.BitConverter.GetBytes((ushort)57));

            pb.AddBytes(BitConverter.GetBytes((ushort)24));
            pb.AddDelphiString(Account, 20);
            pb.AddMD5String(Password);
            pb.AddMD5String(SuperPW);
            // DoMyEncrypt runs after the last field is added, so EncryptKey is applied to the
            // complete message before sending.
            pb.DoMyEncrypt(EncryptKey);
            tcpClient.Send(pb);            
        }

        /// <summary>
        /// Writes the real name through the UTF-8 string writer and the id number through the plain
        /// writer, both with width 18.
        /// </summary>
        public void SendRegistAccountByReal(string account, string password,string realName,string realID)
        {
            if (UILoginGlobal.CryptIsOk == false) return;
            PacketBuffer pb = new PacketBuffer(80);
            // 79 = 4 header bytes + 21 for the account + 16 for the MD5 password + 19 for each of
            // the two 18-wide fields.
            pb.AddBytes(System.BitConverter.GetBytes((ushort)79));

            pb.AddBytes(BitConverter.GetBytes((ushort)26));
            pb.AddDelphiString(account, 20);
            pb.AddMD5String(password);
            pb.AddDelphiStringByUTF8(realName, 18);
            pb.AddDelphiString(realID, 18);
            pb.DoMyEncrypt(EncryptKey);
            tcpClient.Send(pb);
        }

        /// <summary>
        /// Reuses registration's size 57 because the layout matches: the account, then two MD5
        /// fields, here the old and new passwords.
        /// </summary>
        public void SendChangePassword(string account, string oldPW,string newPW)
        {
            if (UILoginGlobal.CryptIsOk == false) return;
            PacketBuffer pb = new PacketBuffer(64);
            pb.AddBytes(System.BitConverter.GetBytes((ushort)57));

            pb.AddBytes(BitConverter.GetBytes((ushort)28));
            pb.AddDelphiString(account, 20);
            pb.AddMD5String(oldPW);
            pb.AddMD5String(newPW);
            pb.DoMyEncrypt(EncryptKey);
            tcpClient.Send(pb);
        }

        /// <summary>
        /// Wraps the body in the CryptIsOk check instead of returning early; either way, nothing is
        /// sent while the flag is false.
        /// </summary>
        public void SendCryptLoginAccount(string Account,string Password)
        {
            if (UILoginGlobal.CryptIsOk)
            {
                PacketBuffer pb = new PacketBuffer(64);
                // 41 = 4 header bytes + 21 for the account + 16 for the MD5 password.
                pb.AddBytes(System.BitConverter.GetBytes((ushort)41));
                pb.AddBytes(System.BitConverter.GetBytes((ushort)21));
                pb.AddDelphiString(Account, 20);
                pb.AddMD5String(Password);
                pb.DoMyEncrypt(EncryptKey);
                tcpClient.Send(pb);
            }            
        }
        #endregion
        #region 检测
        /// <summary>
        /// Sends the caller's struct bytes unchanged, so the caller must already have set its size
        /// and type fields.
        /// </summary>
        public void SendDeviceTest(MessagePacket.PktDeviceTest deviceTest)
        {
            byte[] buff = MyCommon.StructToBytesArray(deviceTest);
            tcpClient.Send(buff);
        }        
        #endregion

        #region 自定义玩家名数值包
        /// <summary>
        /// Size 23 = 4 header bytes + 19 for the 18-wide UTF-8 name field; the caller supplies the
        /// message type.
        /// </summary>
        public void SendPlayerNameMessage(string playerName,ushort msgID)
        {
            PacketBuffer pb = new PacketBuffer(32);
            pb.AddBytes(System.BitConverter.GetBytes((ushort)23));

            pb.AddBytes(BitConverter.GetBytes((ushort)msgID));
            pb.AddDelphiStringByUTF8(playerName, 18);
            tcpClient.Send(pb);            
        }

        /// <summary>
        /// Same layout as SendPlayerNameMessage plus one trailing byte, so the size goes from 23 to
        /// 24.
        /// </summary>
        public void SendPlayerNameByteMessage(string playerName,byte aByte,ushort msgID)
        {
            PacketBuffer pb = new PacketBuffer(32);
            pb.AddBytes(System.BitConverter.GetBytes((ushort)24));

            pb.AddBytes(BitConverter.GetBytes((ushort)msgID));            
            pb.AddDelphiStringByUTF8(playerName, 18);
            pb.AddByte(aByte);
            tcpClient.Send(pb);
        }

        /// <summary>
        /// Shares the name-plus-byte layout and size 24 of SendPlayerNameByteMessage, with the type
        /// fixed to 512 and the byte set to the matching type.
        /// </summary>
        public void SendCreateTeam(string playerName, byte matchingType)
        {
            PacketBuffer pb = new PacketBuffer(32);
            pb.AddBytes(System.BitConverter.GetBytes((ushort)24));

            pb.AddBytes(BitConverter.GetBytes((ushort)512));
            pb.AddDelphiStringByUTF8(playerName, 18);
            pb.AddByte(matchingType);
            tcpClient.Send(pb);
        }


        /// <summary>
        /// 5 = 4 header bytes + 1 value byte.
        /// </summary>
        public void SendBytePacket(ushort msgID, byte aByte)
        {
            PacketBuffer pb = new PacketBuffer(6);
            pb.AddBytes(System.BitConverter.GetBytes((ushort)5));

            pb.AddBytes(BitConverter.GetBytes((ushort)msgID));
            pb.AddByte(aByte);
            tcpClient.Send(pb);
        }

        /// <summary>
        /// 6 = 4 header bytes + a 2-byte word.
        /// </summary>
        public void SendWordPacket(ushort msgID, ushort aWord)
        {
            PacketBuffer pb = new PacketBuffer(10);
            pb.AddBytes(System.BitConverter.GetBytes((ushort)6));

            pb.AddBytes(BitConverter.GetBytes((ushort)msgID));
            pb.AddBytes(BitConverter.GetBytes((ushort)aWord));
            tcpClient.Send(pb);
        }
        /// <summary>
        /// 8 = 4 header bytes + a 4-byte uint.
        /// </summary>
        public void SendUIntPacket(ushort msgID, uint aUInt)
        {
            PacketBuffer pb = new PacketBuffer(10);
            pb.AddBytes(System.BitConverter.GetBytes((ushort)8));

            pb.AddBytes(BitConverter.GetBytes((ushort)msgID));
            pb.AddBytes(BitConverter.GetBytes((uint)aUInt));
            tcpClient.Send(pb);
        }

        /// <summary>
        /// Because maxLen is a byte, maxLen + 5 is at most 260 and fits the ushort. It counts 4
        /// header bytes plus maxLen + 1 for the string field; for example, maxLen 16 gives size 21.
        /// </summary>
        public void SendStringPacket(ushort msgID, string str, byte maxLen)
        {
            PacketBuffer pb = new PacketBuffer((ushort)(maxLen + 10));

            pb.AddBytes(System.BitConverter.GetBytes(((ushort)(maxLen + 5))));
            pb.AddBytes(BitConverter.GetBytes((ushort)msgID));
            pb.AddDelphiString(str, maxLen);
            tcpClient.Send(pb);
        }

        //喇叭聊天
        public void SendHornChat(string chat,ushort msgID, byte channel)
        {
            // The chat bytes follow the name with no length byte of their own, so only the size
            // field carries their length. 24 = 4 header + 1 channel + 19 name; for example, a
            // 30-byte chat gives size 54.
            chat = UIService.GetLengthUTFString(chat, 200);
            byte[] sendChat = System.Text.Encoding.UTF8.GetBytes(chat);
            PacketBuffer pb = new PacketBuffer(250);
            pb.AddBytes(System.BitConverter.GetBytes((ushort)(24 + sendChat.Length)));

            pb.AddBytes(BitConverter.GetBytes((ushort)msgID));
            pb.AddByte(channel);
            pb.AddDelphiStringByUTF8(GameGloble.PlayerInfo.NickName, 18);
            pb.AddBytes(sendChat, sendChat.Length);
            tcpClient.Send(pb);
        }

        /// <summary>
        /// The note is trimmed to 100 before it is written into the 100-wide UTF-8 field; 105 = 4
        /// header bytes + 101 for that field.
        /// </summary>
        public void SendGuildNote(string note)
        {
            note = UIService.GetLengthUTFString(note, 100);
            PacketBuffer pb = new PacketBuffer(100+50);
            pb.AddBytes(System.BitConverter.GetBytes(((ushort)105)));

            pb.AddBytes(BitConverter.GetBytes((ushort)531));
            pb.AddDelphiStringByUTF8(note,100);
            tcpClient.Send(pb);
        }

        /// <summary>
        /// 11 = 4 header + 1 post byte + 2 for the ushort item id + 4 for the int count.
        /// </summary>
        public void SendGuildActivateItem(byte post,ushort itemID,int itemNum)
        {
            PacketBuffer pb = new PacketBuffer(10+6);
            pb.AddBytes(System.BitConverter.GetBytes(((ushort)11)));

            pb.AddBytes(BitConverter.GetBytes((ushort)543));
            pb.AddByte(post);
            pb.AddBytes(BitConverter.GetBytes(itemID));
            pb.AddBytes(BitConverter.GetBytes(itemNum));
            tcpClient.Send(pb);
        }

        /// <summary>
        /// The order of the field assignments does not matter: the bytes follow PktByteWord's
        /// struct layout, and the size comes from Marshal.SizeOf.
        /// </summary>
        public void SenderGuildShopItem(byte type,ushort page)
        {
            MessagePacket.PktByteWord pkt = new MessagePacket.PktByteWord();
            pkt.pktSize=(ushort)Marshal.SizeOf(pkt);
            pkt.pktType=(ushort)541;
            pkt.Word=page;
            pkt.Byte = type;

            byte[] buff = MyCommon.StructToBytesArray(pkt);
            tcpClient.Send(buff);            
        }

        /// <summary>
        /// 7 = 4 header + 1 accept byte + 2 for the guild id.
        /// </summary>
        public void SendReplyInviteGuild(byte accept,ushort guildID)
        {
            PacketBuffer pb = new PacketBuffer(10);
            pb.AddBytes(System.BitConverter.GetBytes(((ushort)7)));

            pb.AddBytes(BitConverter.GetBytes((ushort)526));
            pb.AddByte(accept);
            pb.AddBytes(BitConverter.GetBytes((ushort)guildID));
            tcpClient.Send(pb);
        }

        #endregion

        #region 无参数数值包
        /// <summary>
        /// The bool is sent as one byte: 1 to continue, 0 otherwise.
        /// </summary>
        public void SendContinueGame(bool Continue)
        {
            MessagePacket.PktByte pkt = new MessagePacket.PktByte();
            pkt.pktSize=(ushort)Marshal.SizeOf(pkt);
            pkt.pktType=(ushort)105;
            if (Continue)
            {
                pkt.Byte = 1;
            }
            else
            {
                pkt.Byte = 0;
            }
            byte[] buff = MyCommon.StructToBytesArray(pkt);
            tcpClient.Send(buff);
        }

        /// <summary>
        /// CreateRoleName is stored before the length check, so it keeps the requested name even
        /// when the method returns without sending.
        /// </summary>
        public void SendCreateActor(string NickName, byte HeadID)
        {
            CreateRoleName = NickName;

            //长度验证
            byte[] buff = System.Text.Encoding.Default.GetBytes(NickName);
            // The name is measured in UTF-8, the encoding AddDelphiStringByUTF8 writes. 19 bytes
            // or more returns silently, so at most 18 pass. Example: six 3-byte characters make 18
            // bytes and are sent; seven make 21 and are not.
            if (System.Text.Encoding.Default == System.Text.Encoding.UTF8)
            {
                if (buff.Length >= 19) return;
            }
            else
            {
                // When Encoding.Default is not UTF-8, its bytes are converted to UTF-8 before the
                // length is compared.
                byte[] utf8Buff = System.Text.Encoding.Convert(System.Text.Encoding.Default, System.Text.Encoding.UTF8,buff);
                if (utf8Buff.Length >= 19) return;
            }

            PacketBuffer pb = new PacketBuffer(32);
            // 24 = 4 header + 19 for the 18-wide name field + 1 head id byte.
            pb.AddBytes(System.BitConverter.GetBytes((ushort)24));

            pb.AddBytes(BitConverter.GetBytes((ushort)33));

            pb.AddDelphiStringByUTF8(NickName, 18);
            pb.AddByte(HeadID);
            tcpClient.Send(pb);           
        }

        public void SendQueryRoomList(ushort StartIndex)
        {
            MessagePacket.PktWord pkt = new MessagePacket.PktWord();
            pkt.pktSize=(ushort)Marshal.SizeOf(pkt);
            pkt.pktType=(ushort)101;
            pkt.Word = StartIndex;
            byte[] buff = MyCommon.StructToBytesArray(pkt);
            tcpClient.Send(buff);
        }

        public void SendEnterRoom(ushort RoomID)
        {
            MessagePacket.PktWord pkt = new MessagePacket.PktWord();
            pkt.pktSize=(ushort)Marshal.SizeOf(pkt);
            pkt.pktType=(ushort)103;
            pkt.Word = RoomID;
            byte[] buff = MyCommon.StructToBytesArray(pkt);
            tcpClient.Send(buff);            
        }

        /// <summary>
        /// 23 = 4 header + 2 for the room id + 17 for the 16-wide password field.
        /// </summary>
        public void SendEnterRoomEx(ushort RoomID,string password)
        {
            PacketBuffer pb = new PacketBuffer(32);
            pb.AddBytes(System.BitConverter.GetBytes((ushort)23));

            pb.AddBytes(BitConverter.GetBytes((ushort)106));
            pb.AddBytes(BitConverter.GetBytes((ushort)RoomID));
            pb.AddDelphiString(password, 16);
            tcpClient.Send(pb);
        }

        /// <summary>
        /// Header-only message sent through SendBasePacket, as are SendStartGame and
        /// SendCancelMatching.
        /// </summary>
        public void SendLeaveRoom()
        {
            this.SendBasePacket((ushort)104);            
        }

        public void SendChangeSeat(byte SeatID)
        {
            MessagePacket.PktByte pkt = new MessagePacket.PktByte();
            pkt.pktSize=(ushort)Marshal.SizeOf(pkt);
            pkt.pktType=(ushort)112;
            pkt.Byte = SeatID;
            byte[] buff = MyCommon.StructToBytesArray(pkt);
            tcpClient.Send(buff);                    
        }

        public void SendKickPlayer(byte SeatID)
        {
            MessagePacket.PktByte pkt=new MessagePacket.PktByte();
            pkt.pktSize=(ushort)Marshal.SizeOf(pkt);
            pkt.pktType=(ushort)114;
            pkt.Byte = SeatID;
            byte[] buff = MyCommon.StructToBytesArray(pkt);
            tcpClient.Send(buff);                    
        }

        /// <summary>
        /// Seat and AI level share one byte: the seat in the low four bits and the level shifted
        /// into the high four. Example: seat 3 and level 2 give 3 + 32 = 35. A seat above 15 would
        /// carry into the level bits.
        /// </summary>
        public void SendAddAI(byte SeatID, byte AILevel)
        {
            MessagePacket.PktByte pkt = new MessagePacket.PktByte();
            pkt.pktSize=(ushort)Marshal.SizeOf(pkt);
            pkt.pktType=(ushort)115;
            pkt.Byte = (byte)(SeatID + (AILevel << 4));
            byte[] buff = MyCommon.StructToBytesArray(pkt);
            tcpClient.Send(buff);                    
        }

        /// <summary>
        /// Hero and skin ids are sent as the two separate bytes of PktByte2.
        /// </summary>
        public void SendSelectHero(byte HeroID, byte SkinID)
        {
            MessagePacket.PktByte2 pkt = new MessagePacket.PktByte2();
            pkt.pktSize = (ushort)Marshal.SizeOf(pkt);
            pkt.pktType = (ushort)111;
            pkt.Byte1 = HeroID;
            pkt.Byte2 = SkinID;
            byte[] buff = MyCommon.StructToBytesArray(pkt);
            tcpClient.Send(buff);                    
        }

        public void SendSelectWeapon(byte WeaponIndex)
        {
            MessagePacket.PktByte pkt = new MessagePacket.PktByte();
            pkt.pktSize=(ushort)Marshal.SizeOf(pkt);
            pkt.pktType=(ushort)10012;
            pkt.Byte = WeaponIndex;
            byte[] buff = MyCommon.StructToBytesArray(pkt);
            tcpClient.Send(buff);            
        }

        public void SendSelectSkills(byte skill1,byte skill2)
        {
            MessagePacket.PktByte2 pkt = new MessagePacket.PktByte2();
            pkt.pktSize = (ushort)Marshal.SizeOf(pkt);
            pkt.pktType = (ushort)142;
            pkt.Byte1 = skill1;
            pkt.Byte2 = skill2;
            byte[] buff = MyCommon.StructToBytesArray(pkt);
            tcpClient.Send(buff);  
        }

        /// <summary>
        /// 48 = 4 header + 25 for the 24-wide UTF-8 room name + 17 for the 16-wide password + 1 map
        /// byte + 1 flag byte; Flag is 0 when omitted.
        /// </summary>
        public void SendCreateRoom(string RoomName, string Password, byte MapID,byte Flag=0)
        {
            PacketBuffer pb = new PacketBuffer(50);
            pb.AddBytes(System.BitConverter.GetBytes((ushort)48));

            pb.AddBytes(BitConverter.GetBytes((ushort)102));
            pb.AddDelphiStringByUTF8(RoomName, 24);
            pb.AddDelphiString(Password, 16);
            pb.AddByte((byte)MapID);
            pb.AddByte(Flag);
            tcpClient.Send(pb);
        }

        /// <summary>
        /// The buy mode is carried in the message type: 131 when GoldBuy is true, 132 otherwise.
        /// The hero id field is the same in both cases.
        /// </summary>
        public void SendBuyHero(bool GoldBuy, ushort HeroID)
        {
            MessagePacket.PktWord pkt = new MessagePacket.PktWord();
            pkt.pktSize=(ushort)Marshal.SizeOf(pkt);
            if (GoldBuy)
            {
                pkt.pktType = (ushort)131;
            }
            else
            {
                pkt.pktType = (ushort)132;
            }
            pkt.Word = HeroID;
            byte[] buff = MyCommon.StructToBytesArray(pkt);
            tcpClient.Send(buff);
        }

        public void SendBuyWeapon(ushort WeaponID)
        {
            MessagePacket.PktWord pkt = new MessagePacket.PktWord();
            pkt.pktSize=(ushort)Marshal.SizeOf(pkt);
            pkt.pktType=(ushort)10053;
            pkt.Word = WeaponID;
            byte[] buff = MyCommon.StructToBytesArray(pkt);
            tcpClient.Send(buff);            
        }

        public void SendBanHero(byte heroID)
        {
            MessagePacket.PktByte pkt = new MessagePacket.PktByte();
            pkt.pktSize=(ushort)Marshal.SizeOf(pkt);
            pkt.pktType=(ushort)10101;
            pkt.Byte = heroID;
            byte[] buff = MyCommon.StructToBytesArray(pkt);
            tcpClient.Send(buff);
        }

        public void SendQueryChangeHero(byte SeatID)
        {
            MessagePacket.PktByte pkt = new MessagePacket.PktByte();
            pkt.pktSize=(ushort)Marshal.SizeOf(pkt);
            pkt.pktType=(ushort)10102;
            pkt.Byte = SeatID;
            byte[] buff = MyCommon.StructToBytesArray(pkt);
            tcpClient.Send(buff);
        }

        public void SendRequestChangeHero(byte SeatID)
        {
            MessagePacket.PktByte pkt = new MessagePacket.PktByte();
            pkt.pktSize=(ushort)Marshal.SizeOf(pkt);
            pkt.pktType=(ushort)10103;
            pkt.Byte = SeatID;
            byte[] buff = MyCommon.StructToBytesArray(pkt);
            tcpClient.Send(buff);
        }

        public void SendReplyChangeHero(byte IsOk)
        {
            MessagePacket.PktByte pkt = new MessagePacket.PktByte();
            pkt.pktSize=(ushort)Marshal.SizeOf(pkt);
            pkt.pktType=(ushort)10104;
            pkt.Byte = IsOk;
            byte[] buff = MyCommon.StructToBytesArray(pkt);
            tcpClient.Send(buff);            
        }

        public void SendStartGame()
        {
            SendBasePacket((ushort)113);            
        }

        public void SendMatchingGame(byte matchingType)
        {
            MessagePacket.PktByte pkt = new MessagePacket.PktByte();
            pkt.pktSize = (ushort)Marshal.SizeOf(pkt);
            pkt.pktType = (ushort)514;
            pkt.Byte = matchingType;
            byte[] buff = MyCommon.StructToBytesArray(pkt);
            tcpClient.Send(buff);
       }

       public void SendCancelMatching()
        {
            SendBasePacket((ushort)134);            
        }       
        
        public void SendNotifyEvent(byte EventID)
        {
            MessagePacket.PktByte pkt = new MessagePacket.PktByte();
            pkt.pktSize=(ushort)Marshal.SizeOf(pkt);
            pkt.pktType=(ushort)1022;
            pkt.Byte = EventID;
            byte[] buff = MyCommon.StructToBytesArray(pkt);
            tcpClient.Send(buff);            
        }

        /// <summary>
        /// The encoded text is capped at 200 bytes, and the size len + 4 counts only the header and
        /// the text, with no length byte. Example: 250 bytes of text sends 200, with size 204.
        /// </summary>
        public void SendRoomTalk(string chat)
        {
            byte[] sendChat = System.Text.Encoding.UTF8.GetBytes(chat);
            int len = sendChat.Length;
            if (len > 200)
            {
                len = 200;
            }
            PacketBuffer pb = new PacketBuffer((ushort)(len + 10));
            pb.AddBytes(System.BitConverter.GetBytes(((ushort)(len + 4))));
            pb.AddBytes(BitConverter.GetBytes((ushort)116));
            pb.AddBytes(sendChat, len);
            tcpClient.Send(pb);            
        }

        /// <summary>
        /// 18 + 5 counts 4 header bytes plus 19 for the name field, and the capped text follows
        /// with no length byte; for example, 10 text bytes give size 33.
        /// </summary>
        public void SendSocietyTalk(string playerName,string chat)
        {
            byte[] sendChat = System.Text.Encoding.UTF8.GetBytes(chat);
            int len = sendChat.Length;
            if (len > 200)
            {
                len = 200;
            }

            PacketBuffer pb = new PacketBuffer((ushort)(len + 30));
            pb.AddBytes(System.BitConverter.GetBytes(((ushort)(len + 18 + 5))));
            pb.AddBytes(BitConverter.GetBytes((ushort)515));
            pb.AddDelphiStringByUTF8(playerName, 18);
            pb.AddBytes(sendChat, len);           
            tcpClient.Send(pb);            
        }

        /// <summary>
        /// Applies the same 200-byte cap as room chat, plus one byte for UIGlobal.sendTargetType
        /// read at send time, hence len + 5.
        /// </summary>
        public void SendFightTalk(string chat)
        {
            byte[] sendChat = System.Text.Encoding.UTF8.GetBytes(chat);
            int len = sendChat.Length;
            if (len > 200)
            {
                len = 200;
            }
            PacketBuffer pb = new PacketBuffer((ushort)(len + 10));
            pb.AddBytes(System.BitConverter.GetBytes(((ushort)(len + 5))));
            pb.AddBytes(BitConverter.GetBytes((ushort)1011));
            pb.AddByte((byte)UIGlobal.sendTargetType);
            pb.AddBytes(sendChat, len);
            tcpClient.Send(pb);
        }

        /// <summary>
        /// Uses the same layout as SendFightTalk but with message type 1013.
        /// </summary>
        public void SendViewTalk(string chat)
        {
            byte[] sendChat = System.Text.Encoding.UTF8.GetBytes(chat);
            int len = sendChat.Length;
            if (len > 200)
            {
                len = 200;
            }
            PacketBuffer pb = new PacketBuffer((ushort)(len + 10));
            pb.AddBytes(System.BitConverter.GetBytes(((ushort)(len + 5))));
            pb.AddBytes(BitConverter.GetBytes((ushort)1013));
            pb.AddByte((byte)UIGlobal.sendTargetType);
            pb.AddBytes(sendChat, len);
            tcpClient.Send(pb);
        }

        public void SendShortcatChat(byte index)
        {
            MessagePacket.PktByte pkt = new MessagePacket.PktByte();
            pkt.pktSize = (ushort)Marshal.SizeOf(pkt);
            pkt.pktType = (ushort)1014;
            pkt.Byte = index;
            byte[] buff = MyCommon.StructToBytesArray(pkt);
            tcpClient.Send(buff);
        }

        /// <summary>
        /// The hint type and both map coordinates are one byte each, so the coordinates are limited
        /// to 0 to 255.
        /// </summary>
        public void SendMapHint(byte hintType,byte MapX, byte MapY) {
            MessagePacket.PktMapHint pkt = new MessagePacket.PktMapHint();
            pkt.pktSize = (ushort)Marshal.SizeOf(pkt);
            pkt.pktType = (ushort)1299;
            pkt.hintType = hintType;
            pkt.mapX = MapX;
            pkt.mapY = MapY;
            byte[] buff = MyCommon.StructToBytesArray(pkt);
            tcpClient.Send(buff);
        }

        //return not send data when not sync time
        public bool SendMovePacket(Vector3 pos,Vector3 target)
        {
            // If the time sync has not completed, returns false and cancels the main actor's
            // current action without sending; otherwise sends and returns true. The check, the
            // masking and the send all run under SyncTimeLocker.
            byte[] sendBuff = null;
            lock (this.SyncTimeLocker)
            {
                if (AlreadySync == false)
                {
                    GameGloble.MainActor.CancelAction(true);
                    return false;
                }
                //shortkey
                short shortKey = (short)(EncryptKey & 0xFFFF);

                // shortKey is the low 16 bits of EncryptKey and masks all four coordinates.
                MessagePacket.PktMove pkt = new MessagePacket.PktMove();
                pkt.pktSize = (ushort)Marshal.SizeOf(pkt);
                pkt.pktType = (ushort)1202;
                // Positions are sent in tenths: scaled by 10, truncated to short, then XORed with
                // shortKey. Example: x 12.37 becomes 123 before masking. Target coordinates are
                // truncated without scaling.
                pkt.X = (short)((short)(pos.x * 10) ^ shortKey);
                pkt.Y = (short)((short)(pos.z * 10) ^ shortKey);
                pkt.targetX = (short)((short)target.x ^ shortKey);
                pkt.targetY = (short)((short)target.z ^ shortKey);
                // Because + binds tighter than ^, the sum is computed first and then XORed with
                // lastSyncKey ^ 0x2f and with EncryptKey. The sum adds lastSyncBeginTick XOR
                // (lastSyncKey ^ 0x2f) to Time.time in milliseconds minus lastSyncBeginTime XOR
                // lastSyncKey.
                pkt.GameTime = (this.lastSyncBeginTick ^ (this.lastSyncKey ^ 0x2f)) + (uint)((Time.time * 1000) - ((float)(this.lastSyncBeginTime ^ this.lastSyncKey))) ^ (this.lastSyncKey ^ 0x2f) ^ this.EncryptKey;
                sendBuff = MyCommon.StructToBytesArray(pkt);
                tcpClient.Send(sendBuff);
            }
            // While recording, the recorder gets an unmasked object-move copy for the main actor:
            // the raw float position, the truncated target and GameGloble.GameTime.
            if (GameRecorder.Recording && sendBuff!=null)
            {
                MessagePacket.PktObjectMove objectMove = new MessagePacket.PktObjectMove();
                objectMove.pktSize = (ushort)Marshal.SizeOf(objectMove);
                objectMove.pktType = (ushort)1124;
                objectMove.objID = GameGloble.MainActorID;
                objectMove.X = pos.x;
                objectMove.Y = pos.z;
                objectMove.targetX = (short)target.x;
                objectMove.targetY = (short)target.z;
                objectMove.GameTime = GameGloble.GameTime;
                sendBuff = MyCommon.StructToBytesArray(objectMove);
                GameRecorder.Add(sendBuff);
            }
            return true;
        }

        /// <summary>
        /// Unlike SendMovePacket, this does not check AlreadySync and always sends. The position is
        /// masked the same way, and the time is GameGloble.GameTime XORed with lastSyncKey ^ 0x2f
        /// and with EncryptKey.
        /// </summary>
        public void SendChaseTarget(Vector3 pos, int target)
        {
            byte[] sendBuff=null;
            short shortKey = (short)(EncryptKey & 0xFFFF);
            MessagePacket.PktChaseTarget pkt = new MessagePacket.PktChaseTarget();
            lock (this.SyncTimeLocker)
            {
                pkt.pktSize = (ushort)Marshal.SizeOf(pkt);
                pkt.pktType = (ushort)1203;
                pkt.X = (short)((short)(pos.x * 10) ^ shortKey);
                pkt.Y = (short)((short)(pos.z * 10) ^ shortKey);
                pkt.targetID = target;
                pkt.GameTime = GameGloble.GameTime ^ (this.lastSyncKey ^ 0x2f) ^ this.EncryptKey;
                sendBuff = MyCommon.StructToBytesArray(pkt);
                tcpClient.Send(sendBuff);
            }

            if (GameRecorder.Recording && sendBuff!=null)
            {
                MessagePacket.PktObjectChaseTarget objectChase = new MessagePacket.PktObjectChaseTarget();
                objectChase.pktSize = (ushort)Marshal.SizeOf(objectChase);
                objectChase.pktType = (ushort)1126;
                objectChase.objID = GameGloble.MainActorID;
                // The recorded copy stores positions as plain truncated shorts, without the sent
                // packet's ×10 scale or mask.
                objectChase.X = (short)pos.x;
                objectChase.Y = (short)pos.z;
                objectChase.targetID = target;
                objectChase.GameTime = GameGloble.GameTime;
                sendBuff = MyCommon.StructToBytesArray(objectChase);
                GameRecorder.Add(sendBuff);
            }
        }

        /// <summary>
        /// Sends only the target id; no masking or sync state is used.
        /// </summary>
        public void SendPlayerAttack(int target)
        {
            MessagePacket.PktAttack pkt = new MessagePacket.PktAttack();
            pkt.pktSize = (ushort)Marshal.SizeOf(pkt);
            pkt.pktType = (ushort)1208;
            pkt.targetID = target;
            byte[] buff = MyCommon.StructToBytesArray(pkt);
            tcpClient.Send(buff);            
        }

        /// <summary>
        /// Unlike move and chase, the position is sent as unmasked floats, and the target point is
        /// only truncated to short.
        /// </summary>
        public void SendDoSkill(int target,float x,float y,int targetX,int targetY,byte skillIndex)
        {
            MessagePacket.PktDoSkill pkt = new MessagePacket.PktDoSkill();
            pkt.pktSize = (ushort)Marshal.SizeOf(pkt);
            pkt.pktType = (ushort)1212;
            pkt.targetX = (short)targetX;
            pkt.targetY = (short)targetY;
            pkt.targetID = target;
            pkt.skillIndex = skillIndex;
            pkt.X = x;
            pkt.Y = y;
            
            byte[] buff = MyCommon.StructToBytesArray(pkt);
            tcpClient.Send(buff);
        }
        #endregion
    }
}
