using System.Collections.Generic;
using WPFQBSendForms;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// 011 Send Forms: only SendFormInfo's own setters load here. SendFormDataMgr holds a
    /// Visibility field (PresentationCore), so it, the time estimate, QBSendFormCmd and
    /// Data_Check's setter (which raises that event) do not load under Mono.
    /// </summary>
    public class SendFormsTests
    {
        [Fact]
        public void ActiveTellsTheCheckBoxBoundToDataCheck()
        {
            var row = new SendFormInfo();
            var changed = new List<string>();
            row.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            row.Active = true;

            Assert.True(row.Data_Check);
            Assert.Equal(new[] { "Active", "Data_Check" }, changed);
        }
    }
}
