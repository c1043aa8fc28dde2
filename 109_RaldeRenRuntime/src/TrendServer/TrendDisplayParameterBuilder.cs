using System.Collections.Generic;
using System.Linq;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.TrendServer
{
    /// <summary>
    /// This class is used by the TrendServer to set internal trend display parameters.
    /// </summary>
    public class TrendDisplayParameterBuilder
    {
        /// <summary>
        /// Gets or sets the Y axis upper limit.
        /// </summary>
        /// <value>
        /// The upper limit.
        /// </value>
        public double Max { get; set; }

        /// <summary>
        /// Gets or sets the Y axis lower limit.
        /// </summary>
        /// <value>
        /// The lower limit
        /// </value>
        public double Min { get; set; }

        /// <summary>
        /// Gets or sets the upper bounary limit.
        /// </summary>
        /// <value>
        /// The limit maximum.
        /// </value>
        public double LimitMax { get; set; }

        /// <summary>
        /// Gets or sets the lower bounary limit.
        /// </summary>
        /// <value>
        /// The limit minimum.
        /// </value>
        public double LimitMin { get; set; }

        /// <summary>
        /// Gets or sets the color of the upper bounary limit.
        /// </summary>
        /// <value>
        /// The color of the limit maximum.
        /// </value>
        public int LimitMaxColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the lower bounary limit.
        /// </summary>
        /// <value>
        /// The color of the limit minimum.
        /// </value>
        public int LimitMinColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the trend line.
        /// </summary>
        /// <value>
        /// The color of the line.
        /// </value>
        public int LineColor { get; set; }

        /// <summary>
        /// Gets or sets the width of the line.
        /// </summary>
        /// <value>
        /// The width of the line.
        /// </value>
        public int LineWidth { get; set; }

        /// <summary>
        /// Gets or sets the style of the line (e.g. dotted, solid)
        /// </summary>
        /// <value>
        /// The style of the line.
        /// </value>
        public int LineStyle { get; set; }

        /// <summary>
        /// Gets or sets some options.
        /// </summary>
        /// <value>
        /// The options.
        /// </value>
        public int Options { get; set; }

        /// <summary>
        /// Gets or sets the curve mode.
        /// </summary>
        /// <value>
        /// The curve mode.
        /// </value>
        public RemCurveModes CurveMode { get; set; }

        /// <summary>
        /// Converts the trend display parameters to an array of RemParameters
        /// </summary>
        /// <returns>Returns an array of RemParameters.</returns>
        public RemParameter[] ToParameters()
        {
            return EnumParameters().ToArray();
        }

        private IEnumerable<RemParameter> EnumParameters()
        {
            // Each parameter name comes from nameof, and FromParameters matches on the same
            // strings. Renaming a property breaks reading until the matching case label is changed
            // too.
            yield return new RemFixedValueParameter { Name = nameof(Max), Value = Max };
            yield return new RemFixedValueParameter { Name = nameof(Min), Value = Min };
            yield return new RemFixedValueParameter { Name = nameof(LimitMax), Value = LimitMax };
            yield return new RemFixedValueParameter { Name = nameof(LimitMin), Value = LimitMin };
            yield return new RemFixedValueParameter { Name = nameof(LimitMaxColor), Value = LimitMaxColor };
            yield return new RemFixedValueParameter { Name = nameof(LimitMinColor), Value = LimitMinColor };
            yield return new RemFixedValueParameter { Name = nameof(LineColor), Value = LineColor };
            yield return new RemFixedValueParameter { Name = nameof(LineStyle), Value = LineStyle };
            yield return new RemFixedValueParameter { Name = nameof(LineWidth), Value = LineWidth };
            yield return new RemFixedValueParameter { Name = nameof(Options), Value = Options };
            // The enum is sent as its integer value and cast back when read.
            yield return new RemFixedValueParameter { Name = nameof(CurveMode), Value = System.Convert.ToInt32(CurveMode) };
        }

        /// <summary>
        /// Initializes an instance of the TrendDisplayParameterBuilder class from an array of RemParameters.
        /// </summary>
        /// <param name="parameters">The array of RemParameters with the trend display values.</param>
        /// <returns></returns>
        public static TrendDisplayParameterBuilder FromParameters(RemParameter[] parameters)
        {
            var result = new TrendDisplayParameterBuilder();
            // Parameters with unknown names, or of types other than RemFixedValueParameter, are
            // ignored, and missing ones keep their default of zero. A null array throws.
            foreach (var remParameter in parameters)
            {
                if (remParameter is RemFixedValueParameter fixedValueParameter)
                {
                    switch (fixedValueParameter.Name)
                    {
                        case "Max":
                            result.Max = System.Convert.ToDouble(fixedValueParameter.Value);
                            break;
                        case "Min":
                            result.Min = System.Convert.ToDouble(fixedValueParameter.Value);
                            break;
                        case "LimitMax":
                            result.LimitMax = System.Convert.ToDouble(fixedValueParameter.Value);
                            break;
                        case "LimitMin":
                            result.LimitMin = System.Convert.ToDouble(fixedValueParameter.Value);
                            break;
                        case "LimitMaxColor":
                            result.LimitMaxColor = System.Convert.ToInt32(fixedValueParameter.Value);
                            break;
                        case "LimitMinColor":
                            result.LimitMinColor = System.Convert.ToInt32(fixedValueParameter.Value);
                            break;
                        case "LineColor":
                            result.LineColor = System.Convert.ToInt32(fixedValueParameter.Value);
                            break;
                        case "LineStyle":
                            result.LineStyle = System.Convert.ToInt32(fixedValueParameter.Value);
                            break;
                        case "LineWidth":
                            result.LineWidth = System.Convert.ToInt32(fixedValueParameter.Value);
                            break;
                        case "CurveMode":
                            // Any integer is accepted here, even one with no named RemCurveModes
                            // member.
                            result.CurveMode = (RemCurveModes)System.Convert.ToInt32(fixedValueParameter.Value);
                            break;
                        case "Options":
                            result.Options = System.Convert.ToInt32(fixedValueParameter.Value);
                            break;
                    }
                }
            }
            return result;
        }
    }
}
