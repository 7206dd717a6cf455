// Stands in for the game's server (not part of this project, not rebuilt): the start of a purchase with real money.
// The server gives the client a one-time key and its billing key for the platform's payment; the platform (the SDK
// stand-in) never pays, so no bill comes (10207) and nothing bought is ever granted: cash is not raised.
using System;
using System.Security.Cryptography;
using System.Text;
using Game;
using MyNetwork;

namespace GameServer
{
    partial class Session
    {
        /// <summary>This server's billing key, which the platform would check the bill with: made at start.</summary>
        static readonly string BillingKey = Convert.ToBase64String(RandomNumberGenerator.GetBytes(48));

        /// <summary>
        /// 10206 SendPurchaseRequest [byte platform][byte channel][Delphi string 20 product Flag of tb_recharges].
        /// Answer 15105 (HandlePurchaseRequestResult): [ushort key length][Delphi string 5 one-time key][billing key];
        /// a product not sold is refused (not answered).
        /// </summary>
        [Request(MsgType.MSG_HALL_CLIENT_PURCHASE_REQUEST)]
        void HandlePurchaseRequest(PacketBuffer msg)
        {
            string flag = msg.GetDelphiString(6);
            bool sold = Tables.Rows("tb_recharges").Exists(row => row["Flag"] == flag);
            Say("purchase request '" + flag + "' (platform " + msg.GetInt8(4) + ", channel " + msg.GetInt8(5) + "): "
                + (sold ? "keys given; the platform pays or not, nothing is granted here" : "no such product"));
            if (!sold)
                return;
            PacketBuffer reply = Begin(MsgType.MSG_HALL_NOTIFY_PURCHASE_REQUEST);
            reply.AddBytes(BitConverter.GetBytes((ushort)BillingKey.Length));
            reply.AddDelphiString(Convert.ToHexString(RandomNumberGenerator.GetBytes(3)).Substring(0, 5), 5);
            reply.AddBytes(Encoding.ASCII.GetBytes(BillingKey));
            Send(reply);
        }
    }
}
