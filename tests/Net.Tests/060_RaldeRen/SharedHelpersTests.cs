/*
 * Checks the alphanumeric comparer, expansion of a runtime version placeholder in paths, and XAML
 * serialisation of XamlItem. The tests reach XamlItem through a clr-namespace and assembly XAML
 * namespace.
 */
using System.Collections;
using System.Text;
using RaldeRen.Comparer;
using RaldeRen.Runtime.Shared;
using RaldeRen.Xaml;
using Xunit;

namespace Net.Tests.RaldeRenCore
{
    public class XamlItem
    {
        public int Count { get; set; }

        public object Payload { get; set; }
    }

    public class SharedHelpersTests
    {
        [Fact]
        public void NumbersPastIntRangeSortByValue()
        {
            // Both numbers exceed the int range. By value 99999999999 sorts first, although
            // character by character Item1 would come before Item9.
            Assert.True(AlphanumericComparer.Default.Compare("Item99999999999", "Item100000000000") < 0);
        }

        [Fact]
        public void SupportedVersionPathsReplaceAGivenRuntimeVersion()
        {
            var parameters = new Hashtable { [DirectoryUtil.SpecialFolder.RuntimeVersion] = "7.0" };
            var paths = DirectoryUtil.FormatPathWithSupportedVersions(parameters, @"C:\Rt\%RuntimeVersion%");
            // Even with RuntimeVersion given, one path is returned for each supported version.
            Assert.Equal(DirectoryUtil.SupportedVersions.Count(), paths.Length);
        }

        [Fact]
        public void OneDeserializerReadsTwoDocuments()
        {
            var deserializer = XamlSerializer.CreateDeserializer();
            foreach (var count in new[] { 1, 2 })
            {
                var xml = $"<XamlItem xmlns=\"clr-namespace:Net.Tests.RaldeRenCore;assembly=Net.Tests\" Count=\"{count}\" />";
                var item = (XamlItem)deserializer.Deserialize(new MemoryStream(Encoding.UTF8.GetBytes(xml)), typeof(XamlItem));
                Assert.Equal(count, item.Count);
            }
        }

        [Fact]
        public async Task AsyncSavedObjectLoadsBackWithItsValues()
        {
            var stream = new MemoryStream();
            var writer = new StreamWriter(stream);
            // Payload is typed object, so the nested XamlItem must come back as a XamlItem with
            // its own Count.
            await XamlSerializer.CreateAsyncSerializer().SerializeAsync(writer, new XamlItem { Count = 5, Payload = new XamlItem { Count = 7 } }, CancellationToken.None);
            // The writer is flushed and the stream rewound before reading, or the deserializer
            // would find no data.
            await writer.FlushAsync();
            stream.Position = 0;
            var item = (XamlItem)await XamlSerializer.CreateAsyncDeserializer().DeserializeAsync(stream, typeof(XamlItem));
            Assert.Equal(5, item.Count);
            Assert.Equal(7, ((XamlItem)item.Payload).Count);
        }
    }
}
