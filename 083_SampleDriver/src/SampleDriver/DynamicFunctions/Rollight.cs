/*
 * Animates a running-light bit pattern in an 8, 16 or 32 bit integer, advancing one step per Run
 * according to the selected style. Get and set handlers expose the pattern, the style and the
 * enable flag. The constructor fixes the width and the reported type from the sample value it
 * receives. Every pattern method shares CurrentBit as its position, and the two-phase styles also
 * use bRtL or bLtR. The pattern lives in the long RollightValue as the bit pattern of the target
 * type; OnGetResult masks it to the width and turns a set top bit into a negative number for
 * signed types.
 */
using System;
using RaldeRen.Runtime;
using RaldeRen.Driver;

namespace SampleDriver.DynamicFunctions
{
    class Rollight : ISampleObject, IDynamicObject
    {
        #region Attributes

        /// <summary>
        /// A long is used so that unsigned 32-bit patterns such as 4294967295 fit; signed patterns
        /// with their top bit set are stored as negative longs.
        /// </summary>
        private long RollightValue { get; set; }
        private RollightStyle RollightStyle { get; set; }
        private bool RollightOn { get; set; }
        private uint RollightChange { get; set; }
        private DateTime lastRun;

        /// <summary>
        /// Width of the pattern (8, 16 or 32), set once by SetInitialValue. It is both the step
        /// count of the patterns and the mask width in OnGetResult and SetValue.
        /// </summary>
        private int BitLength;
        /// <summary>
        /// Type reported to clients. SetInitialValue leaves it as one of sbyte, byte, short,
        /// ushort, int or uint, which is why the type switches below list only those six.
        /// </summary>
        private Type ValueType;
        /// <summary>
        /// Position of the moving bit or fill edge. Pattern methods keep it between 0 and
        /// BitLength; styles that reach BitLength itself use that value for an extra blank or
        /// all-ones step.
        /// </summary>
        private int CurrentBit;
        /// <summary>
        /// Phase flags for the two-phase styles: bRtL serves the three right-to-left styles with a
        /// second phase, bLtR the two left-to-right ones. True selects the first phase of each
        /// cycle.
        /// </summary>
        private bool bRtL = true;
        private bool bLtR = true;


        #endregion

        #region Delegates

        public void OnGetResult(object sender, ItemResultEventArgs args)
        {
            args.TimeStamp = lastRun;
            // Masks the stored long to BitLength bits; for signed types, subtracts 2^BitLength
            // when the top bit is set. For sbyte, a stored -128 masks to 128, which is at least
            // 128 and becomes 128 - 256 = -128 again; for byte, 128 stays 128.
            long shownValue = RollightValue & (long)(ulong.MaxValue >> (64 - BitLength));
            if (shownValue >= (1L << (BitLength - 1)) && (ValueType == typeof(sbyte) || ValueType == typeof(short) || ValueType == typeof(int)))
                shownValue -= 1L << BitLength;
            // After masking, unsigned values lie in 0..2^BitLength-1 and signed ones in
            // -2^(BitLength-1)..2^(BitLength-1)-1, so the conversion to the declared type is
            // always in range.
            args.ItemValue = Convert.ChangeType(shownValue, ValueType);
            args.Quality = DataQualities.Good;
        }

        public void OnSetValue(object sender, ItemValueEventArgs args)
        {
            // Parses the written value's text form, so any integral client type is accepted, while
            // text that is not an integer makes long.Parse throw. CurrentBit and the phase flags
            // are left as they are, so styles that rebuild the value from CurrentBit overwrite the
            // written value on the next Run.
            this.RollightValue = long.Parse(args.ItemValue.ToString());
            args.Quality = DataQualities.Good;
        }

        public void OnGetRollightStyleResult(object sender, ItemResultEventArgs args)
        {
            args.TimeStamp = lastRun;
            args.ItemValue = RollightStyle;
            args.Quality = DataQualities.Good;
        }

        public void OnSetRollightStyleValue(object sender, ItemValueEventArgs args)
        {
            // Only integers 0 through 8 are accepted; anything else reports Invalid and leaves the
            // style and the pattern untouched.
            int newStyle = args.GetValue<int>();
            if (newStyle >= 0 && newStyle <= 8)
            {
                this.RollightStyle = (RollightStyle)args.GetValue<int>();
                args.Quality = DataQualities.Good;
                // Clearing the value and the position makes the new style start from bit 0; the
                // phase flags are not reset here.
                RollightValue = 0;
                CurrentBit = 0;
            }
            else
                args.Quality = DataQualities.Invalid;
        }
        public void OnGetRollightOnResult(object sender, ItemResultEventArgs args)
        {
            args.TimeStamp = lastRun;
            args.ItemValue = RollightOn;
            args.Quality = DataQualities.Good;
        }

        public void OnSetRollightOnValue(object sender, ItemValueEventArgs args)
        {
            this.RollightOn = args.GetValue<bool>();
            args.Quality = DataQualities.Good;
        }
       

        #endregion

        #region ISampleObject Members

        internal void SetInitialValue(object initalValue)
        {
            // The sample value is used only for its type; its numeric value never enters the
            // pattern.
            this.ValueType = initalValue.GetType();
            switch (Type.GetTypeCode(this.ValueType))
            {
                case TypeCode.SByte:
                case TypeCode.Byte:
                    this.BitLength = 8;
                    break;
                case TypeCode.Int16:
                case TypeCode.UInt16:
                    this.BitLength = 16;
                    break;
                case TypeCode.Int32:
                case TypeCode.UInt32:
                    this.BitLength = 32;
                    break;
                // Convert all other types to uint
                default:
                    this.BitLength = 32;
                    this.ValueType = typeof(uint);
                    break;
            }
        }

        public Rollight(object initalValue)
        {
            // Must run first because every later step reads BitLength and ValueType; a null
            // argument fails at GetType.
            SetInitialValue(initalValue);
            CurrentBit = 0;
            RollightValue = 0;
            RollightOn = true;
            // Starts enabled with the right-to-left fill style, so the first Run shows 1.
            RollightStyle = RollightStyle.RightToLeftFill;
        }

        public void Run(int updateRate)
        {
            if (RollightOn)
            {
                lastRun = FastDateTime.Now;
                // Each enabled Run advances the selected pattern by one step and stamps the time;
                // NotOn leaves the last value frozen.
                switch (RollightStyle)
                {
                    case RollightStyle.NotOn:
                        break;
                    case RollightStyle.RightToLeft:
                        SetRightToLeft();
                        break;
                    case RollightStyle.LeftToRight:
                        SetLeftToRight();
                        break;
                    case RollightStyle.RightToLeftReverse:
                        SetRightToLeftReverse();
                        break;
                    case RollightStyle.RightToLeftFill:
                        SetRightToLeftFill();
                        break;
                    case RollightStyle.LeftToRightFill:
                        SetLeftToRightFill();
                        break;
                    case RollightStyle.RightToLeftFillReverse:
                        SetRightToLeftFillReserve();
                        break;
                    case RollightStyle.LeftToRightFillReverse:
                        SetLeftToRightFillReverse();
                        break;
                    case RollightStyle.RightToLeftFillClear:
                        SetRightToLeftFillClear();
                        break;
                    case RollightStyle.LeftToRightFillClear:
                        SetLeftToRightFillClear();
                        break;
                }
            }
        }

        public void Stop()
        {
        }

        #endregion

        #region private

        /// <summary>
        /// Fills from the top bit downward, then clears from the top bit downward. For byte the
        /// output runs 128, 192, 224, ..., 254, 255, then 127, 63, 31, ..., 1, 0, and repeats.
        /// After a style change CurrentBit is 0, so with bLtR true the first Run jumps straight to
        /// all ones and continues with the clearing phase.
        /// </summary>
        private void SetLeftToRightFillClear()
        {
            if (bLtR)
            {
                if (CurrentBit == BitLength - 1)
                {
                    switch (Type.GetTypeCode(ValueType))
                    {
                        case TypeCode.SByte:
                            // Lights only the top bit. For signed types that bit pattern is the
                            // most negative value; for unsigned types it is 2^(BitLength-1).
                            RollightValue = -128;
                            break;
                        case TypeCode.Int16:
                            RollightValue = -32768;
                            break;
                       case TypeCode.Int32:
                            RollightValue = -2147483648;
                            break;
                        case TypeCode.Byte:
                            RollightValue = 128;
                            break;
                        case TypeCode.UInt16:
                            RollightValue = 32768;
                            break;
                        case TypeCode.UInt32:
                            RollightValue = 2147483648;
                            break;
                    }

                    CurrentBit--;
                }
                else
                {
                    if (CurrentBit > 0)
                    {
                        switch (Type.GetTypeCode(ValueType))
                        {
                            case TypeCode.SByte:
                            case TypeCode.Int16:
                            case TypeCode.Int32:
                                // For signed types the top bit is stored as a negative long, so an
                                // arithmetic right shift copies it into the next bit: -128 >> 1 =
                                // -64, which is 0xC0 in 8 bits. Unsigned types add the next lower
                                // power of two instead, 128 + 64 = 192, which gives the same bits.
                                RollightValue = RollightValue >> 1;
                                break;
                            default:
                                RollightValue = RollightValue + (long)(Math.Pow(2, CurrentBit));
                                break;
                        }
                        CurrentBit--;
                    }
                    else
                    {
                        if (CurrentBit == 0)
                        {
                            // Completes the fill with every bit set, then hands over to the
                            // clearing phase, starting again at the top bit.
                            switch (Type.GetTypeCode(ValueType))
                            {
                                case TypeCode.SByte:
                                    RollightValue = -1;
                                    break;
                                case TypeCode.Int16:
                                    RollightValue = -1;
                                    break;
                                case TypeCode.Int32:
                                    RollightValue = -1;
                                    break;
                                case TypeCode.Byte:
                                    RollightValue = 255;
                                    break;
                                case TypeCode.UInt16:
                                    RollightValue = 65535;
                                    break;
                                case TypeCode.UInt32:
                                    RollightValue = 4294967295;
                                    break;
                            }
                            bLtR = false;
                            CurrentBit = BitLength - 1;
                        }
                    }
                }
            }
            else
            {
                if (CurrentBit == BitLength - 1)
                {
                    switch (Type.GetTypeCode(ValueType))
                    {
                        case TypeCode.SByte:
                            // Clears the top bit and leaves every lower bit set: 127 (0x7F) for 8
                            // bits, 32767 for 16 and 2147483647 for 32, for signed and unsigned
                            // types alike.
                            RollightValue = 127;
                            break;
                        case TypeCode.Int16:
                            RollightValue = 32767;
                            break;
                        case TypeCode.Int32:
                            RollightValue = 2147483647;
                            break;
                        case TypeCode.Byte:
                            RollightValue = 127;
                            break;
                        case TypeCode.UInt16:
                            RollightValue = 32767;
                            break;
                        case TypeCode.UInt32:
                            RollightValue = 2147483647;
                            break;
                    }

                    CurrentBit--;
                }
                else
                {
                    if (CurrentBit > 0)
                    {
                        // Subtracting 2^CurrentBit clears the next bit down: 127 - 64 = 63, then
                        // 63 - 32 = 31, down to 3 - 2 = 1 at bit 1.
                        RollightValue = RollightValue - (long)(Math.Pow(2, CurrentBit));
                        CurrentBit--;
                    }
                    else
                    {
                        // All bits are now clear; CurrentBit returns to the top so the fill phase
                        // restarts with the top bit.
                        RollightValue = 0;
                        CurrentBit = BitLength - 1;
                        bLtR = true;
                    }
                }
            }
        }

        /// <summary>
        /// Fills from bit 0 upward, then clears from bit 0 upward by shifting the block of ones
        /// toward the top. For byte the output runs 1, 3, 7, ..., 127, 255, then 254, 252, 248,
        /// ..., 128, 0, and repeats.
        /// </summary>
        private void SetRightToLeftFillClear()
        {
            if (bRtL)
            {
                if (CurrentBit == 0)
                {
                    RollightValue = 1;
                    CurrentBit++;
                }
                else
                {
                    if (CurrentBit < BitLength - 1)
                    {
                        // Adds the next power of two to the filled block: at bit 1, 1 + 2 = 3; at
                        // bit 6, 63 + 64 = 127.
                        RollightValue = RollightValue + (long)(Math.Pow(2, CurrentBit));
                        CurrentBit++;
                    }
                    else
                    {
                        if (CurrentBit == BitLength - 1)
                        {
                            switch (Type.GetTypeCode(ValueType))
                            {
                                case TypeCode.SByte:
                                case TypeCode.Int16:
                                case TypeCode.Int32:
                                    // Setting the top bit completes the fill, which for signed
                                    // types means the value -1. CurrentBit stays at the top and
                                    // counts down through the clearing phase.
                                    RollightValue = -1;
                                    break;
                                case TypeCode.Byte:
                                    RollightValue = 255;
                                    break;
                                case TypeCode.UInt16:
                                    RollightValue = 65535;
                                    break;
                                case TypeCode.UInt32:
                                    RollightValue = 4294967295;
                                    break;
                            }
                            bRtL = false;
                        }
                    }
                }
            }
            else
            {
                if (CurrentBit > 0)
                {
                        // Shifting left drops the lowest set bit out of the block. SetValue masks
                        // unsigned results back to the width, so for byte 255 << 1 = 510 becomes
                        // 254; signed values stay negative, as in -1 << 1 = -2.
                        this.SetValue((Convert.ToInt64(RollightValue)) << 1);
                        CurrentBit--;
                    }
                else
                {
                    // With CurrentBit back at 0, the fill phase restarts from bit 0 on the next
                    // Run.
                    RollightValue = 0;
                    bRtL = true;
                }
            }
        }

        /// <summary>
        /// Fills from the top bit downward, then clears from bit 0 upward. For byte the output runs
        /// 128, 192, ..., 254, 255, then 254, 252, ..., 128, 0, and repeats. After a style change,
        /// with CurrentBit 0 and bLtR true, the first Run goes straight to all ones.
        /// </summary>
        private void SetLeftToRightFillReverse()
        {
            if (bLtR)
            {
                if (CurrentBit == BitLength - 1)
                {
                    switch (Type.GetTypeCode(ValueType))
                    {
                        case TypeCode.SByte:
                            RollightValue = -128;
                            break;
                        case TypeCode.Int16:
                            RollightValue = -32768;
                            break;
                        case TypeCode.Int32:
                            RollightValue = -2147483648;
                            break;
                        case TypeCode.Byte:
                            RollightValue = 128;
                            break;
                        case TypeCode.UInt16:
                            RollightValue = 32768;
                            break;
                        case TypeCode.UInt32:
                            RollightValue = 2147483648;
                            break;
                    }

                    CurrentBit--;
                }
                else
                {
                    if (CurrentBit > 0)
                    {
                        switch (Type.GetTypeCode(ValueType))
                        {
                            case TypeCode.SByte:
                            case TypeCode.Int16:
                            case TypeCode.Int32:
                                // The arithmetic shift copies the sign bit into the next position.
                                // SetValue leaves negative results unchanged, so -128 >> 1 is
                                // stored as -64.
                                this.SetValue((Convert.ToInt64(RollightValue)) >> 1);
                                break;
                            default:
                                RollightValue = RollightValue + (long)(Math.Pow(2, CurrentBit));
                                break;
                        }
                        CurrentBit--;
                    }
                    else
                    {
                        switch (Type.GetTypeCode(ValueType))
                        {
                            case TypeCode.SByte:
                                RollightValue = -1;
                                break;
                            case TypeCode.Int16:
                                RollightValue = -1;
                                break;
                                 case TypeCode.Int32:
                                RollightValue = -1;
                                break;
                            case TypeCode.Byte:
                                RollightValue = 255;
                                break;
                            case TypeCode.UInt16:
                                RollightValue = 65535;
                                break;
                            case TypeCode.UInt32:
                                RollightValue = 4294967295;
                                break;
                        }
                        // CurrentBit stays at 0, so the clearing phase counts up from the bottom
                        // bit.
                        bLtR = false;
                    }
                }
            }

            else
            {
                if (CurrentBit < BitLength - 1)
                {
                        // Each shift moves the block of ones up one place, and its lowest one
                        // disappears. For unsigned types, SetValue trims the bit pushed above the
                        // width: 255 << 1 = 510 is stored as 254.
                        this.SetValue((Convert.ToInt64(RollightValue)) << 1);
                        CurrentBit++;
                }
                else
                {
                    // The block has been shifted out and CurrentBit is at the top, where the fill
                    // phase resumes with the top bit.
                    RollightValue = 0;
                    bLtR = true;
                }
            }
        }

        /// <summary>
        /// Fills from bit 0 upward, then clears from the top bit downward. For byte the output runs
        /// 1, 3, 7, ..., 127, 255, then 127, 63, ..., 3, 1, 0, and repeats.
        /// </summary>
        private void SetRightToLeftFillReserve()
        {
            if (bRtL)
            {
                if (CurrentBit == 0)
                {
                    RollightValue = 1;
                    CurrentBit++;
                }
                else
                {
                    if (CurrentBit < BitLength - 1)
                    {
                        RollightValue = RollightValue + (long)(Math.Pow(2, CurrentBit));
                        CurrentBit++;
                    }
                    else
                    {
                        switch (Type.GetTypeCode(ValueType))
                        {
                            case TypeCode.SByte:
                                RollightValue = -1;
                                break;
                            case TypeCode.Int16:
                                RollightValue = -1;
                                break;
                            case TypeCode.Int32:
                                RollightValue = -1;
                                break;
                            case TypeCode.Byte:
                                RollightValue = 255;
                                break;
                            case TypeCode.UInt16:
                                RollightValue = 65535;
                                break;
                            case TypeCode.UInt32:
                                RollightValue = 4294967295;
                                break;
                        }
                        // CurrentBit stays at the top, so the clearing phase begins by dropping
                        // the top bit.
                        bRtL = false;
                    }
                }
            }
            else
            {
                if (CurrentBit == BitLength - 1)
                {
                    switch (Type.GetTypeCode(ValueType))
                    {
                        case TypeCode.SByte:
                            RollightValue = 127;
                            break;
                        case TypeCode.Int16:
                            RollightValue = 32767;
                            break;
                        case TypeCode.Int32:
                            RollightValue = 2147483647;
                            break;
                        case TypeCode.Byte:
                            RollightValue = 127;
                            break;
                        case TypeCode.UInt16:
                            RollightValue = 32767;
                            break;
                        case TypeCode.UInt32:
                            RollightValue = 2147483647;
                            break;
                    }

                    CurrentBit--;
                }
                else
                {
                    if (CurrentBit > 0)
                    {
                        RollightValue = RollightValue - (long)(Math.Pow(2, CurrentBit));
                        CurrentBit--;
                    }
                    else
                    {
                        RollightValue = 0;
                        // CurrentBit is already 0, so the next Run restarts the fill with 1.
                        bRtL = true;
                    }
                }
            }
        }

        /// <summary>
        /// Moves a single set bit from bit 0 up to the top bit and back down. For byte the output
        /// runs 1, 2, 4, ..., 64, 128, 128, 64, ..., 2, 1, 1, 2, ...; each end value is set again
        /// on the Run after the phase flag turns.
        /// </summary>
        private void SetRightToLeftReverse()
        {
            if (bRtL)
            {
                if (CurrentBit == 0)
                {
                    RollightValue = 1;
                    CurrentBit++;
                }
                else
                {
                    if (CurrentBit < BitLength - 1)
                    {
                        // Assigns rather than adds the power of two, so only one bit is set at a
                        // time.
                        RollightValue = (long)(Math.Pow(2, CurrentBit));
                        CurrentBit++;
                    }
                    else
                    {
                        switch (Type.GetTypeCode(ValueType))
                        {
                            case TypeCode.SByte:
                                // For signed types the lone top bit is the most negative value,
                                // for example -128 for sbyte.
                                RollightValue = -128;
                                break;
                            case TypeCode.Int16:
                                RollightValue = -32768;
                                break;
                            case TypeCode.Int32:
                                RollightValue =  -2147483648;
                                break;
                        case TypeCode.Byte:
                                RollightValue = 128;
                                break;
                            case TypeCode.UInt16:
                                RollightValue = 32768;
                                break;
                            case TypeCode.UInt32:
                                RollightValue = 2147483648;
                                break;
                        }
                        bRtL = false;
                    }
                }
            }
            else
            {
                if (CurrentBit == BitLength - 1)
                {
                    switch (Type.GetTypeCode(ValueType))
                    {
                        case TypeCode.SByte:
                            RollightValue = -128;
                            break;
                        case TypeCode.Int16:
                            RollightValue = -32768;
                            break;
                      case TypeCode.Int32:
                            RollightValue = -2147483648;
                            break;
                        case TypeCode.Byte:
                            RollightValue = 128;
                            break;
                        case TypeCode.UInt16:
                            RollightValue = 32768;
                            break;
                        case TypeCode.UInt32:
                            RollightValue = 2147483648;
                            break;
                    }

                    CurrentBit--;
                }
                else
                {
                    if (CurrentBit > 0)
                    {
                        RollightValue = (long)(Math.Pow(2, CurrentBit));
                        CurrentBit--;
                    }
                    else
                    {
                        RollightValue = 1;
                        bRtL = true;
                    }
                }
            }
        }

        /// <summary>
        /// Fills from the top bit downward, with one all-ones step and one blank step between
        /// fills. For byte, after a style change the output runs 255, 0, 128, 192, 224, ..., 254,
        /// 255, 0, 128, ..., because CurrentBit 0 selects the all-ones branch first.
        /// </summary>
        private void SetLeftToRightFill()
        {
            if (CurrentBit == BitLength - 1)
            {
                switch (Type.GetTypeCode(ValueType))
                {
                    case TypeCode.SByte:
                        RollightValue = -128;
                        break;
                    case TypeCode.Int16:
                        RollightValue = -32768;
                        break;
                    case TypeCode.Int32:
                        RollightValue = -2147483648;
                        break;
                    case TypeCode.Byte:
                        RollightValue = 128;
                        break;
                    case TypeCode.UInt16:
                        RollightValue = 32768;
                        break;
                    case TypeCode.UInt32:
                        RollightValue = 2147483648;
                        break;
                }

                CurrentBit--;
            }
            else
            {
                if (CurrentBit == 0)
                {
                    switch (Type.GetTypeCode(ValueType))
                    {
                        case TypeCode.SByte:
                            RollightValue = -1;
                            break;
                        case TypeCode.Int16:
                            RollightValue = -1;
                            break;
                        case TypeCode.Int32:
                            RollightValue = -1;
                            break;
                        case TypeCode.Byte:
                            RollightValue = 255;
                            break;
                        case TypeCode.UInt16:
                            RollightValue = 65535;
                            break;
                        case TypeCode.UInt32:
                            RollightValue = 4294967295;
                            break;
                    }
                    // Parking CurrentBit at BitLength, one past the top bit, inserts the blank
                    // step before the next fill.
                    CurrentBit = BitLength;
                }
                else
                {
                    if (CurrentBit == BitLength)
                    {
                        RollightValue = 0;
                        CurrentBit--;
                    }
                    else
                    {
                        switch (Type.GetTypeCode(ValueType))
                        {
                            case TypeCode.SByte:
                            case TypeCode.Int16:
                            case TypeCode.Int32:
                                // The arithmetic shift extends the sign into the next bit and
                                // matches the unsigned addition below: -128 >> 1 = -64 and 128 +
                                // 64 = 192 are both 0xC0.
                                RollightValue = RollightValue >> 1;
                                break;
                            default:
                                RollightValue = RollightValue + (long)(Math.Pow(2, CurrentBit));
                                break;
                        }
                        CurrentBit--;
                    }
                }
            }
        }

        /// <summary>
        /// Moves a single set bit from the top bit down to bit 0 and wraps around without a blank
        /// step. For byte the output runs 128, 64, ..., 2, 1, 128, .... After a style change
        /// CurrentBit is 0, so the first Run shows 1 and then jumps to the top.
        /// </summary>
        private void SetLeftToRight()
        {
            if (CurrentBit == BitLength - 1)
            {
                switch (Type.GetTypeCode(ValueType))
                {
                    case TypeCode.SByte:
                        RollightValue = -128;
                        break;
                    case TypeCode.Int16:
                        RollightValue = -32768;
                        break;
                    case TypeCode.Int32:
                        RollightValue = -2147483648;
                        break;
                    case TypeCode.Byte:
                        RollightValue = 128;
                        break;
                    case TypeCode.UInt16:
                        RollightValue = 32768;
                        break;
                    case TypeCode.UInt32:
                        RollightValue = 2147483648;
                        break;
                }

                CurrentBit--;
            }
            else
            {
                if (CurrentBit == 0)
                {
                    RollightValue = 1;
                    CurrentBit = BitLength - 1;
                }
                else
                {
                    // Reached only for bits 1 through BitLength - 2, so the largest power here is
                    // 2^30. The top bit is handled by the switch above, which gives signed types
                    // their negative form.
                    RollightValue = (long)(Math.Pow(2, CurrentBit));
                    CurrentBit--;
                }
            }
        }

        /// <summary>
        /// Moves a single set bit from bit 0 up to the top bit, followed by one blank step. For
        /// byte the output runs 1, 2, 4, ..., 64, 128, 0, 1, .... The tests run in the order 0,
        /// BitLength, BitLength - 1 so that CurrentBit can reach BitLength for the blank step.
        /// </summary>
        private void SetRightToLeft()
        {
            if (CurrentBit == 0)
            {
                RollightValue = 1;
                CurrentBit++;
            }
            else
            {
                if (CurrentBit == BitLength)
                {
                    RollightValue = 0;
                    CurrentBit = 0;
                }
                else
                {
                    if (CurrentBit == BitLength - 1)
                    {
                        switch (Type.GetTypeCode(ValueType))
                        {
                            case TypeCode.SByte:
                                RollightValue = -128;
                                break;
                            case TypeCode.Int16:
                                RollightValue = -32768;
                                break;
                            case TypeCode.Int32:
                                RollightValue = -2147483648;
                                break;
                            case TypeCode.Byte:
                                RollightValue = 128;
                                break;
                            case TypeCode.UInt16:
                                RollightValue = 32768;
                                break;
                            case TypeCode.UInt32:
                                RollightValue = 2147483648;
                                break;
                        }

                        // Advancing past the top bit to BitLength makes the next Run take the
                        // blank branch.
                        CurrentBit++;
                    }
                    else
                    {
                        RollightValue = (long)(Math.Pow(2, CurrentBit));
                        CurrentBit++;
                    }
                }
            }
        }

        /// <summary>
        /// Fills from bit 0 upward, then shows one blank step. For byte the output runs 1, 3, 7,
        /// ..., 127, 255, 0, 1, .... The top bit is set through the all-ones switch, so signed
        /// types get -1 instead of a positive value beyond their range.
        /// </summary>
        private void SetRightToLeftFill()
        {
            if (CurrentBit == 0)
            {
                RollightValue = 1;
                CurrentBit++;
            }
            else
            {
                if (CurrentBit == BitLength)
                {
                    // CurrentBit reaches BitLength only after the all-ones step, so this is the
                    // blank step between fills.
                    RollightValue = 0;

                    CurrentBit = 0;
                }
                else
                {
                    if (CurrentBit < BitLength - 1)
                    {
                        RollightValue = RollightValue + (long)(Math.Pow(2, CurrentBit));
                        CurrentBit++;
                    }
                    else
                    {
                        switch (Type.GetTypeCode(ValueType))
                        {
                            case TypeCode.SByte:
                                RollightValue = -1;
                                break;
                            case TypeCode.Int16:
                                RollightValue = -1;
                                break;
                            case TypeCode.Int32:
                                RollightValue = -1;
                                break;
                            case TypeCode.Byte:
                                RollightValue = 255;
                                break;
                            case TypeCode.UInt16:
                                RollightValue = 65535;
                                break;
                            case TypeCode.UInt32:
                                RollightValue = 4294967295;
                                break;
                        }
                        CurrentBit++;
                    }
                }
            }

        }

        /// <summary>
        /// Stores a shifted pattern trimmed to BitLength bits. Unsigned types are always masked, so
        /// 510 &amp; 0xFF = 254. Signed types are masked only when positive, so a negative pattern
        /// keeps its sign-extended long form and -2 stays -2.
        /// </summary>
        private void SetValue(long currValue)
        {
            switch (Type.GetTypeCode(ValueType))
            {
                case TypeCode.SByte:
                case TypeCode.Int16:
                case TypeCode.Int32:
                    if (currValue > 0)
                    {
                            // For 8 bits, ulong.MaxValue >> 56 is 0xFF; for 32 bits,
                            // ulong.MaxValue >> 32 is 0xFFFFFFFF.
                            long allOne = (long)(ulong.MaxValue >> (64 - BitLength));
                            currValue = currValue & allOne;
                        }
                    break;
                default:
                    ulong allUOne = ulong.MaxValue >> (64 - BitLength);
                    currValue = currValue & (long)allUOne;
                        break;
            }
            RollightValue = currValue;
        }
        #endregion
    }
}
