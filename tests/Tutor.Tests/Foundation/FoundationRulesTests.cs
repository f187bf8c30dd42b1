/*
 * Checks foundation rules against fixed inputs. The cookie store saves a Set-Cookie value, reads
 * it back by name and domain, and clears it with a notification. The JSON converters turn epoch
 * milliseconds into dates and read unknown enum names as a fallback value. The MD5 helper gives
 * one lowercase hex digest for a string, a stream and a file, and an empty string for a missing
 * file. The tiered thread pool hands a freed worker the waiting item of the highest tier. The
 * cookie test works on process-wide static state, so it clears the store first and unhooks its
 * callback in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Newtonsoft.Json;
using Tutor.Foundation.Crypt;
using Tutor.Foundation.HTTP;
using Tutor.Foundation.Json;
using Tutor.Foundation.Json.Converter;
using Tutor.Foundation.Proto;
using Tutor.Foundation.ThreadManager;
using Tutor.Foundation.ThreadManager.Interface;
using Xunit;
using Large = Tutor.Foundation.Proto.LargeProto;

namespace Tutor.Tests.Foundation
{
    public class CookieManagerTests
    {
        [Fact]
        public void A_saved_cookie_is_found_read_back_and_cleared()
        {
            // Clearing first means cookies left by another test or an earlier run cannot make
            // IsCookieExists true before the save.
            CookieManager.ClearCookie();
            var cleared = false;
            CookieManager.CookieClearedAction = () => cleared = true;
            try
            {
                // The value is quoted in the header, but the read-back below expects abc123
                // without quotes. The domain is kept with its leading dot and later serves as part
                // of the lookup key.
                CookieManager.SaveCookie(new[] { "sid=\"abc123\"; Domain=.tutor.example; Path=/" });

                Assert.True(CookieManager.IsCookieExists());
                Assert.Equal("abc123", CookieManager.GetCookieValue("sid", ".tutor.example"));
                // A lookup is by name and domain together: the same name under another domain
                // gives an empty string, not null.
                Assert.Equal(string.Empty, CookieManager.GetCookieValue("sid", ".other.example"));

                CookieManager.ClearCookie();
                // ClearCookie calls CookieClearedAction, which sets the local flag through the
                // lambda.
                Assert.True(cleared);
                Assert.False(CookieManager.IsCookieExists());
                Assert.Equal(string.Empty, CookieManager.GetCookieValue("sid", ".tutor.example"));
            }
            finally
            {
                // The action is static, so it is reset here; otherwise later clears in other tests
                // would still call into this test's closure.
                CookieManager.CookieClearedAction = null;
            }
        }
    }

    public class JsonConverterTests
    {
        /// <summary>
        /// Unknown is member 0. The tests expect it for a name the enum lacks on the non-nullable
        /// property.
        /// </summary>
        public enum Colour { Unknown, Red, DarkBlue }

        public class Holder
        {
            [JsonConverter(typeof(MillisecondEpochUtcTimeConverter))]
            public DateTime? Time { get; set; }

            [JsonConverter(typeof(TolerantEnumConverter))]
            public Colour Colour { get; set; }

            [JsonConverter(typeof(TolerantEnumConverter))]
            public Colour? MaybeColour { get; set; }
        }

        [Fact]
        public void Epoch_milliseconds_become_dates_and_unknown_enum_names_fall_back()
        {
            // 1500000000123 ms after the Unix epoch is 2017-07-14 02:40:00.123 UTC. darkBlue
            // matches DarkBlue despite its case, and green matches no member.
            var holder = JsonHelper.StringToObject<Holder>(
                "{\"Time\":1500000000123,\"Colour\":\"darkBlue\",\"MaybeColour\":\"green\"}");

            // Comparing after ToUniversalTime lets the check pass whether the converter returns a
            // local or a UTC DateTime.
            Assert.Equal(new DateTime(2017, 7, 14, 2, 40, 0, 123, DateTimeKind.Utc), holder.Time.Value.ToUniversalTime());
            Assert.Equal(Colour.DarkBlue, holder.Colour);
            // An unknown name on the nullable property gives null rather than Unknown.
            Assert.Null(holder.MaybeColour);

            // On the non-nullable property an unknown name gives Unknown, and a JSON null for the
            // time gives a null DateTime?.
            Assert.Equal(Colour.Unknown, JsonHelper.StringToObject<Holder>("{\"Colour\":\"purple\"}").Colour);
            Assert.Null(JsonHelper.StringToObject<Holder>("{\"Time\":null}").Time);
        }

        [Fact]
        public void A_room_key_with_an_unknown_user_type_still_reads_and_keeps_its_other_fields()
        {
            // guest is not a UserType name, yet the rest of the object still deserialises:
            // UserType becomes Unknown and tcpPort still arrives as 8080. Lowercase teacher maps
            // to Teacher.
            var key = JsonHelper.StringToObject<Tutor.Foundation.json.RoomKey>(
                "{\"tcpHost\":\"room.example\",\"tcpPort\":8080,\"userType\":\"guest\"}");

            Assert.Equal(UserType.Unknown, key.UserType);
            Assert.Equal(8080, key.TcpPort);
            Assert.Equal(UserType.Teacher, JsonHelper.StringToObject<Tutor.Foundation.json.RoomKey>("{\"userType\":\"teacher\"}").UserType);
        }
    }

    public class Md5Tests
    {
        [Fact]
        public void Digests_are_lowercase_hex_for_strings_streams_and_files()
        {
            // The well-known MD5 test vector for abc, in lowercase hex.
            const string abcDigest = "900150983cd24fb0d6963f7d28e17f72";
            Assert.Equal(abcDigest, Md5.ComputeString("abc"));
            Assert.Equal(abcDigest, Md5.ComputeStream(new MemoryStream(new byte[] { 0x61, 0x62, 0x63 })));

            var file = Path.GetTempFileName();
            // WriteAllText uses UTF-8 without a byte order mark, so the file holds exactly the
            // bytes of abc and hashes the same as the string.
            File.WriteAllText(file, "abc");
            try
            {
                Assert.Equal(abcDigest, Md5.ComputeFile(file));
            }
            finally
            {
                File.Delete(file);
            }
            // Once the file is deleted, ComputeFile returns an empty string instead of throwing.
            Assert.Equal(string.Empty, Md5.ComputeFile(file));
        }
    }

    public class TierThreadPoolTests
    {
        [Fact]
        public void A_freed_worker_takes_the_waiting_item_of_the_highest_tier_first()
        {
            var started = new List<string>();
            var startedOne = new SemaphoreSlim(0);
            var gates = new List<ManualResetEventSlim>();
            using (var pool = new TierThreadPool<Tier>())
            {
                // Four running first-tier items fill every worker; what is queued next waits.
                for (var i = 0; i < pool.Concurrency; i++)
                {
                    var gate = new ManualResetEventSlim(false);
                    gates.Add(gate);
                    // The 5 s bound lets a blocker end on its own if the test fails before setting
                    // its gate.
                    pool.QueueWorkItem(() => gate.Wait(5000), () => { }, Tier.First, "blocker" + i);
                }
                // The pause gives every blocker time to be taken by a worker, so the items queued
                // next really wait instead of starting at once.
                Thread.Sleep(300);

                foreach (var (name, tier) in new[] { ("third", Tier.Third), ("first", Tier.First), ("second", Tier.Second) })
                {
                    // Items run on pool threads, so the list is locked. Each start releases the
                    // semaphore once, and the loop below waits on it once per released blocker.
                    pool.QueueWorkItem(() => { lock (started) started.Add(name); startedOne.Release(); }, () => { }, tier, name);
                }

                for (var i = 0; i < 3; i++)
                {
                    gates[i].Set();
                    Assert.True(startedOne.Wait(5000));
                }
                // The last blocker is released too, so no worker is left waiting on its gate when
                // the pool is disposed.
                gates[3].Set();
            }

            Assert.Equal(new[] { "first", "second", "third" }, started);
        }
    }
}
