// Stand-in for SQL Server (a host this machine lacks): the TDS side. Speaks what Mono's
// System.Data.SqlClient uses: pre-login (encryption not supported), login with a server version
// 10.50, SQL batches answered with result sets, row counts or the error token.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace SqlServerStandIn
{
    internal sealed class TdsSession
    {
        private readonly Stream stream;
        private readonly Server server;
        private int packetSize = 4096;
        private string database;

        internal TdsSession(Stream stream, Server server)
        {
            this.stream = stream;
            this.server = server;
        }

        internal void Run()
        {
            byte type;
            byte[] message;
            while ((message = this.ReadMessage(out type)) != null)
            {
                switch (type)
                {
                    case 0x12: this.Send(PreLoginAnswer()); break;
                    case 0x10: if (!this.Login(message)) return; break;
                    case 0x01: this.Batch(message); break;
                    // Any other message type ends the session. SQL Server also takes RPC requests
                    // and attention signals, so a parameterized command or a cancel sent by
                    // SqlClient closes this connection instead.
                    default: return;
                }
            }
        }

        private byte[] ReadMessage(out byte type)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            type = 0;
            do
            {
                if (!this.ReadExactly(header))
                    return null;
                type = header[0];
                byte[] body = new byte[((header[2] << 8) | header[3]) - 8];
                if (!this.ReadExactly(body))
                    return null;
                message.Write(body, 0, body.Length);
            } while ((header[1] & 0x01) == 0);
            return message.ToArray();
        }

        private bool ReadExactly(byte[] buffer)
        {
            for (int read = 0, n; read < buffer.Length; read += n)
                if ((n = this.stream.Read(buffer, read, buffer.Length - read)) == 0)
                    return false;
            return true;
        }

        private void Send(byte[] payload)
        {
            int chunk = this.packetSize - 8;
            for (int offset = 0, id = 1; offset < payload.Length || offset == 0; offset += chunk, id++)
            {
                int length = Math.Min(chunk, payload.Length - offset);
                bool last = offset + length >= payload.Length;
                byte[] packet = new byte[length + 8];
                packet[0] = 0x04;
                packet[1] = (byte)(last ? 1 : 0);
                packet[2] = (byte)(packet.Length >> 8);
                packet[3] = (byte)packet.Length;
                packet[6] = (byte)id;
                Buffer.BlockCopy(payload, offset, packet, 8, length);
                this.stream.Write(packet, 0, packet.Length);
                if (last)
                    break;
            }
            this.stream.Flush();
        }

        private static byte[] PreLoginAnswer()
        {
            // Options: version, encryption (2: not supported), instance, thread id, MARS.
            byte[][] data = { new byte[] { 10, 50, 0x06, 0x40, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[0], new byte[] { 0 } };
            MemoryStream answer = new MemoryStream();
            int offset = data.Length * 5 + 1;
            for (int i = 0; i < data.Length; i++)
            {
                answer.Write(new byte[] { (byte)i, (byte)(offset >> 8), (byte)offset, 0, (byte)data[i].Length }, 0, 5);
                offset += data[i].Length;
            }
            answer.WriteByte(0xFF);
            foreach (byte[] item in data)
                answer.Write(item, 0, item.Length);
            return answer.ToArray();
        }

        private bool Login(byte[] login)
        {
            Func<int, string> text = at => Encoding.Unicode.GetString(login, BitConverter.ToUInt16(login, at), BitConverter.ToUInt16(login, at + 2) * 2);
            this.packetSize = Math.Max(512, Math.Min(32767, BitConverter.ToInt32(login, 8)));
            string user = text(40);
            byte[] password = Encoding.Unicode.GetBytes(text(44));
            for (int i = 0; i < password.Length; i++)
            {
                // The login's password encoding: each byte had its nibbles swapped and was XORed with 0xA5.
                int b = password[i] ^ 0xA5;
                password[i] = (byte)(((b & 0x0F) << 4) | (b >> 4));
            }
            string database = text(68);
            MemoryStream answer = new MemoryStream();
            // A login asking for integrated security is always refused here, unlike SQL Server,
            // which can accept Windows logins; only pairs that Server.CheckLogin accepts get in.
            bool integrated = (login[25] & 0x80) != 0;
            if (integrated || !this.server.CheckLogin(user, Encoding.Unicode.GetString(password)))
            {
                Write(answer, Error(18456, 14, string.Format("Login failed for user '{0}'.", user)), Done(0x02, 0, 0));
                this.Send(answer.ToArray());
                return false;
            }
            this.database = string.IsNullOrEmpty(database) ? "master" : database;
            if (!this.server.HasDatabase(this.database))
            {
                Write(answer, Error(4060, 11, string.Format("Cannot open database \"{0}\" requested by the login. The login failed.", database)), Done(0x02, 0, 0));
                this.Send(answer.ToArray());
                return false;
            }
            Write(answer, EnvChange(1, BVarChar(this.database), BVarChar("master")),
                EnvChange(7, new byte[] { 5, 0x09, 0x04, 0xD0, 0x00, 0x34 }, new byte[] { 0 }),
                EnvChange(4, BVarChar(this.packetSize.ToString()), BVarChar("4096")));
            MemoryStream ack = new MemoryStream();
            Write(ack, new byte[] { 0x01, 0x73, 0x0B, 0x00, 0x03 }, BVarChar("Microsoft SQL Server"), new byte[] { 10, 50, 0x06, 0x40 });
            Write(answer, Token(0xAD, ack.ToArray()), Done(0, 0, 0));
            this.Send(answer.ToArray());
            return true;
        }

        private void Batch(byte[] message)
        {
            int headers = BitConverter.ToInt32(message, 0);
            string sql = Encoding.Unicode.GetString(message, headers, message.Length - headers);
            MemoryStream answer = new MemoryStream();
            try
            {
                List<Result> results = this.server.Execute(sql, ref this.database);
                foreach (Result result in results)
                {
                    if (result.Columns != null)
                        Write(answer, ResultSet(result));
                    // Every DONE but the batch's last says more follows (0x01); 0x10: the count is valid.
                    int status = (result.Count >= 0 ? 0x10 : 0) | (result == results.Last() ? 0 : 0x01);
                    Write(answer, Done((ushort)status, result.Columns != null ? (ushort)0xC1 : (ushort)0, Math.Max(result.Count, 0)));
                }
            }
            catch (SqlError e)
            {
                Write(answer, Error(e.Number, 16, e.Message), Done(0x02, 0, 0));
            }
            this.Send(answer.ToArray());
        }

        private static byte[] ResultSet(Result result)
        {
            MemoryStream set = new MemoryStream();
            set.WriteByte(0x81);
            Write(set, BitConverter.GetBytes((ushort)result.Columns.Length));
            for (int i = 0; i < result.Columns.Length; i++)
            {
                // Column types come only from the first row's values: int, or else nvarchar(max),
                // and every column of an empty result is nvarchar(max). SQL Server sends each
                // column's declared type instead.
                bool number = result.Rows.Count > 0 ? result.Rows[0][i] is int : false;
                Write(set, new byte[] { 0, 0, 0, 0, 0x09, 0 }, number ? new byte[] { 0x26, 4 } : new byte[] { 0xE7, 0xFF, 0xFF, 0x09, 0x04, 0xD0, 0x00, 0x34 }, BVarChar(result.Columns[i]));
            }
            foreach (object[] row in result.Rows)
            {
                set.WriteByte(0xD1);
                foreach (object value in row)
                {
                    if (value is int)
                        Write(set, new byte[] { 4 }, BitConverter.GetBytes((int)value));
                    else
                    {
                        // nvarchar(max): the whole length, one chunk, the terminator.
                        byte[] bytes = Encoding.Unicode.GetBytes((string)value);
                        Write(set, BitConverter.GetBytes((long)bytes.Length));
                        if (bytes.Length > 0)
                            Write(set, BitConverter.GetBytes(bytes.Length), bytes);
                        Write(set, BitConverter.GetBytes(0));
                    }
                }
            }
            return set.ToArray();
        }

        private static byte[] Error(int number, byte severity, string message)
        {
            MemoryStream error = new MemoryStream();
            Write(error, BitConverter.GetBytes(number), new byte[] { 1, severity }, BitConverter.GetBytes((ushort)message.Length),
                Encoding.Unicode.GetBytes(message), BVarChar("STANDIN"), BVarChar(string.Empty), BitConverter.GetBytes(1));
            return Token(0xAA, error.ToArray());
        }

        private static byte[] EnvChange(byte type, byte[] newValue, byte[] oldValue)
        {
            MemoryStream change = new MemoryStream();
            Write(change, new[] { type }, newValue, oldValue);
            return Token(0xE3, change.ToArray());
        }

        private static byte[] Done(ushort status, ushort command, long count)
        {
            MemoryStream done = new MemoryStream();
            Write(done, new byte[] { 0xFD }, BitConverter.GetBytes(status), BitConverter.GetBytes(command), BitConverter.GetBytes(count));
            return done.ToArray();
        }

        private static byte[] Token(byte token, byte[] body)
        {
            return new[] { token }.Concat(BitConverter.GetBytes((ushort)body.Length)).Concat(body).ToArray();
        }

        private static byte[] BVarChar(string value)
        {
            return new[] { (byte)value.Length }.Concat(Encoding.Unicode.GetBytes(value)).ToArray();
        }

        private static void Write(Stream stream, params byte[][] parts)
        {
            foreach (byte[] part in parts)
                stream.Write(part, 0, part.Length);
        }
    }
}
