/*
 * Builds outgoing frames and decodes reply payloads. GetBytes serializes the optional info to JSON
 * and passes its UTF-8 bytes with clientName to EFile.AESEncrypt. It wraps the result in a body of
 * 60, the name bytes, 44, the code and 62, then prefixes 255 and the body length. GetResult
 * reverses the payload step with EFile.AESDecrypt and the same name.
 */
using Common.Foundation;
using Common.Interface.Default;
using Common.Utils;
using System;
using System.Text;

namespace Common.Client
{
    public class BMessage
    {
        public static byte[] GetBytes(string clientName, int code)
        {
            return GetBytes(clientName, code, null);
        }

        public static byte[] GetBytes(string clientName, int code, object info)
        {
            // With no info the payload stays empty, so the body holds only the markers, the name
            // and the code.
            byte[] data = new byte[0];
            if (info != null)
            {
                string json = ClientJsonParse.ToJson(info);
                data = EFile.AESEncrypt(Encoding.UTF8.GetBytes(json), clientName);
            }

            GameByteArray body = new GameByteArray();
            body.writeByte(60);
            body.writeBytes(Encoding.UTF8.GetBytes(clientName));
            body.writeByte(44);
            body.writeInt(code);
            body.writeBytes(data);
            body.writeByte(62);
            // Rewinding makes bytesAvailable count the whole body, which is the length written
            // into the header below.
            body.position = 0;


            GameByteArray datagram = new GameByteArray();
            datagram.writeByte(255);
            datagram.writeInt(body.bytesAvailable);
            datagram.writeBytes(body.Buffer);
            datagram.position = 0;
            return datagram.Buffer;
        }


        public static ServiceRetData GetResult(string clientName, byte[] info)
        {
            byte[] data = EFile.AESDecrypt(info, clientName);
            return ClientJsonParse.FromJsonTo<ServiceRetData>(Encoding.UTF8.GetString(data));
        }
    }
}
