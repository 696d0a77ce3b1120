/*
 * Exercises the shared app helpers one call at a time: SecurityHelper's cipher and hash choices,
 * JSON round trips of AppRstContent, the packet PackageHelper builds and parses, MemCachedHelper's
 * server-code key prefix, the per-user device key SyInfoHelper keeps as JSON in memcached, and
 * LogerHelper writing through log4net. The memcached tests make their keys unique with a fresh
 * GUID, so entries left by other runs cannot match.
 */
using System;
using System.Collections.Generic;
using System.IO;
using VELTALIX.APP;
using VELTALIX.APP.Common;
using VELTALIX.APP.Common.Entity;
using VELTALIX.APP.Common.Helper;
using Xunit;

namespace EVRILIO.Tests
{
    public class AppCommonTests
    {
        [Fact]
        public void SecurityHelperEncryptsAndDecrypts()
        {
            string aes = SecurityHelper.Encrypt("车辆 VIN123", "AES", "PLACEHOLDERKEY16");
            Assert.NotEqual("车辆 VIN123", aes);
            // The ciphertext made with type "AES" is decrypted with type "3", so Decrypt must take
            // "3" as the AES choice.
            Assert.Equal("车辆 VIN123", SecurityHelper.Decrypt(aes, "3", "PLACEHOLDERKEY16"));
            // DES takes the key's first 8 characters when decrypting.
            string des = SecurityHelper.Encrypt("abc", "DES", "KEY12345");
            Assert.Equal("abc", SecurityHelper.Decrypt(des, "DES", "KEY12345EXTRA"));
            // MD5 ignores the key and returns the digest as uppercase hex; an empty type returns
            // the text unchanged, and an unknown type throws.
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", SecurityHelper.Encrypt("abc", "MD5", ""));
            Assert.Equal("plain", SecurityHelper.Encrypt("plain", "", "k"));
            Assert.Throws<ArgumentException>(() => SecurityHelper.Encrypt("x", "ROT13", "k"));
        }

        [Fact]
        public void JsonHelperRoundTripsDataContracts()
        {
            AppRstContent content = new AppRstContent { protocolversion = "1.0" };
            content.data.servercode = "VE";
            string json = content.ToJson();
            Assert.True(json.CanFromJsonTo<AppRstContent>());
            Assert.Equal("VE", json.FromJsonTo<AppRstContent>().data.servercode);
            Assert.False("{not json".CanFromJsonTo<AppRstContent>());
        }

        [Fact]
        public void PackageHelperRequestParsesBack()
        {
            string json = PackageHelper.CreateRequestJson("u1", "", "zh", "VE", "F001", "{\"VIN\":\"L123\"}");
            AppRstContent content = PackageHelper.ParseRouterRequestJson(json);
            Assert.Equal("1.0", content.protocolversion);
            // With an empty second argument to CreateRequestJson, the parsed packet reports
            // encrytype "0".
            Assert.Equal("0", content.encrytype);
            Assert.Equal("u1", content.data.user);
            Assert.Equal("VE", content.data.servercode);
        }

        [Fact]
        public void MemCachedHelperStoresUnderServerCode()
        {
            string key = "k" + Guid.NewGuid().ToString("N");
            Assert.True(MemCachedHelper.Set(key, "值1", "VE"));
            Assert.Equal("值1", MemCachedHelper.Get(key, "VE"));
            // A server code is stored as a "VE_" prefix on the key, so a Get without the code
            // misses.
            Assert.Equal("值1", MemCachedHelper.Get("VE_" + key));
            Assert.Null(MemCachedHelper.Get(key));
        }

        [Fact]
        public void SyInfoHelperReadsAndSetsDeviceKeyInMemcached()
        {
            string user = "u" + Guid.NewGuid().ToString("N");
            // The user's entry holds Devicies as [token, device] pairs; the key comes from the
            // DynamicKey of the pair whose token matches, and an unknown token gives an empty
            // string, not null.
            MemCachedHelper.Set("user_" + user, "{\"Devicies\":[[\"T1\",{\"DeviceToken\":\"T1\",\"DeviceType\":\"1\",\"DynamicKey\":\"OLD\"}]]}");
            Assert.Equal("OLD", SyInfoHelper.GetEncryKeyByUserId(user, "T1"));
            SyInfoHelper.SetEncryKeyByUserId(user, "T1", "NEW");
            Assert.Equal("NEW", SyInfoHelper.GetEncryKeyByUserId(user, "T1"));
            Assert.Equal("", SyInfoHelper.GetEncryKeyByUserId(user, "T2"));
        }

        [Fact]
        public void LogerHelperWritesThroughLog4net()
        {
            string marker = Guid.NewGuid().ToString("N");
            LogerHelper.Error(marker);
            // Shutting log4net down closes its appenders, so the file is complete before it is
            // read; the path assumes the test's log4net configuration writes logs/app.log under
            // the base directory.
            log4net.LogManager.Shutdown();
            Assert.Contains(marker, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logs", "app.log")));
        }
    }
}
