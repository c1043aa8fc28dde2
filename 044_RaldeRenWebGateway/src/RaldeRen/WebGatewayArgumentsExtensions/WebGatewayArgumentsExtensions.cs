/*
 * Builds a command-line pair, so "/port".FormatValue(2016) gives "/port=2016", and a null value
 * leaves nothing after "=".
 */
namespace RaldeRen.WebGatewayArgumentsExtensions
{
    public static class WebGatewayArgumentsExtensions
    {
        public static string FormatValue(this string argumentName, object value)
        {
            return string.Format("{0}={1}", argumentName, value);
        }
    }
}
