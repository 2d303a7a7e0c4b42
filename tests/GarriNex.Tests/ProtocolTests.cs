/*
 * Round-trip tests for the XDR messages. Write saves a message through a BinaryWriter into a byte
 * array, and Read loads bytes into a fresh instance. Each round trip checks three things: the byte
 * count equals GetLength, the leading four bytes are the message id, and the loaded fields match
 * what was set. Saving the loaded copy again must give the identical bytes, which shows that
 * nothing is lost or reordered. A last test loads one message's bytes into a different message
 * type and expects an XDRException.
 */
using System.Collections.Generic;
using System.IO;
using RENRELIA.XDR;
using RENRELIA.nomad_1_3;
using Xunit;

namespace GarriNex.Tests
{
    public class ProtocolTests
    {
        static byte[] Write(IMessage message)
        {
            using (MemoryStream ms = new MemoryStream())
            using (BinaryWriter writer = new BinaryWriter(ms))
            {
                message.Save(writer);
                // Flush so that nothing the writer still holds is missing from ToArray.
                writer.Flush();
                return ms.ToArray();
            }
        }

        static void Read(IMessage message, byte[] bytes)
        {
            using (BinaryReader reader = new BinaryReader(new MemoryStream(bytes)))
            {
                message.Load(reader);
            }
        }

        /// <summary>
        /// Reads the first four bytes most significant first; for example 00 00 01 02 gives 258.
        /// BinaryWriter writes little-endian by default, so the comparison shows that Save writes
        /// the id big-endian itself.
        /// </summary>
        static int BigEndianId(byte[] bytes)
        {
            return (bytes[0] << 24) | (bytes[1] << 16) | (bytes[2] << 8) | bytes[3];
        }

        [Fact]
        public void RequestWithHeaderAndListRoundTrips()
        {
            ReqAmigoAcceptMates req = new ReqAmigoAcceptMates();
            req.header.transactionId = 1234567890123L;
            req.serviceDomain = "HSPSERVICE";
            req.oauthProvider = "GUEST";
            req.gameNo = "10";
            req.memberNo = "4001";
            // The non-ASCII entry checks that multi-byte strings keep both their length and their
            // content.
            req.opponents = new List<string> { "4002", "사용자" };

            byte[] bytes = Write(req);
            // GetLength must predict the exact serialized size, byte for byte.
            Assert.Equal(req.GetLength(), bytes.Length);
            Assert.Equal(ReqAmigoAcceptMates.nMsgID, BigEndianId(bytes));

            ReqAmigoAcceptMates loaded = new ReqAmigoAcceptMates();
            Read(loaded, bytes);
            Assert.Equal(1234567890123L, loaded.header.transactionId);
            Assert.Equal("HSPSERVICE", loaded.serviceDomain);
            Assert.Equal("4001", loaded.memberNo);
            Assert.Equal(new[] { "4002", "사용자" }, loaded.opponents);
            // A top-level message loads with its sub-message flag clear.
            Assert.False(loaded.header.GetSubMessageFlag());
            // Identical bytes on re-save prove that Load and Save are exact inverses for this
            // message.
            Assert.Equal(bytes, Write(loaded));
        }

        [Fact]
        public void AnswerWithProfileListRoundTrips()
        {
            AnsGetFollowerList ans = new AnsGetFollowerList();
            ans.header.transactionId = 77;
            ans.header.status = 0;
            for (int i = 0; i < 3; i++)
            {
                Profile profile = new Profile();
                profile.memberNo = 5000 + i;
                profile.nickname = "mate" + i;
                profile.age = 20 + i;
                ans.profileList.Add(profile);
            }

            byte[] bytes = Write(ans);
            Assert.Equal(ans.GetLength(), bytes.Length);
            Assert.Equal(AnsGetFollowerList.nMsgID, BigEndianId(bytes));

            AnsGetFollowerList loaded = new AnsGetFollowerList();
            Read(loaded, bytes);
            Assert.Equal(77, loaded.header.transactionId);
            Assert.Equal(3, loaded.profileList.Count);
            Assert.Equal(5002, loaded.profileList[2].memberNo);
            Assert.Equal("mate1", loaded.profileList[1].nickname);
            Assert.Equal(21, loaded.profileList[1].age);
            // A string that was never set round-trips as null, not as an empty string.
            Assert.Null(loaded.profileList[0].todayWord);
            Assert.Equal(bytes, Write(loaded));
        }

        [Fact]
        public void LoadingAnotherMessageIdThrows()
        {
            ReqAmigoAcceptMates req = new ReqAmigoAcceptMates();
            req.header.transactionId = 1;
            byte[] bytes = Write(req);

            // Loading checks the leading id against the target's own nMsgID before reading any
            // fields.
            Assert.Throws<XDRException>(() => Read(new AnsGetFollowerList(), bytes));
        }
    }
}
