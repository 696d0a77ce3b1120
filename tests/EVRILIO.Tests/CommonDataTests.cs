using System;
using System.Collections.Generic;
using EVRILIO.DataAccess.Common;
using Xunit;

namespace EVRILIO.Tests
{
    public class CommonDataTests
    {
        [Fact]
        public void ReadConfigQueryShowsEnabledSettingsUnlessAskedOtherwise()
        {
            IDictionary<string, string> byDefault = new Dictionary<string, string>();
            IDictionary<string, string> disabled = new Dictionary<string, string> { { "IS_ENABLE", "0" } };
            // The filter is set before the query runs, so it holds whether or not a database answers.
            try { new DReadConfigSet().QueryDBReadConfig(byDefault); } catch (Exception) { }
            try { new DReadConfigSet().QueryDBReadConfig(disabled); } catch (Exception) { }
            Assert.Equal("1", byDefault["IS_ENABLE"]);
            Assert.Equal("0", disabled["IS_ENABLE"]);
        }
    }
}
