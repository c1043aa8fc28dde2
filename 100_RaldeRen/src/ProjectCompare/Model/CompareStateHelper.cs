/*
 * Extension helpers over CompareState. Small predicates classify a single state, and Combine folds
 * two states into one. CompareContainer and CompareObject aggregate their children by starting
 * from None and folding each child's State in with Combine.
 */
using System;
using System.Runtime.CompilerServices;

namespace RaldeRen.ProjectCompare.Model
{
    public static class CompareStateHelper
    {
        /// <summary>
        /// determines, if a state has some sort of a compare state. Means it has a result from compare a left and right value
        /// </summary>
        /// <param name="state">the state to determine</param>
        /// <returns>true, if the state has a compare result, otherwise false</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsNotNone(this CompareState state)
        {
            return state != CompareState.None;
        }

        /// <summary>
        /// dtermines, if the state is Identical or None
        /// </summary>
        /// <param name="state"></param>
        /// <returns>true, if the state is Identical or None, otherwise false</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsIdenticalOrNone(this CompareState state)
        {
            return state == CompareState.Identical || state == CompareState.None;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsNotIdenticalOrNone(this CompareState state)
        {
            return !IsIdenticalOrNone(state);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsBothSides(this CompareState state)
        {
            // Deleted counts as both sides here, because only LeftOnly, RightOnly and None are
            // excluded.
            return state != CompareState.LeftOnly && state != CompareState.RightOnly && state != CompareState.None;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsOnlyOneSide(this CompareState state)
        {
            return state == CompareState.LeftOnly || state == CompareState.RightOnly;
        }

        /// <summary>
        /// Folds newState into oldState. None acts as the empty start value and Different absorbs
        /// everything, so a fold can only move toward Different. For example, LeftOnly then
        /// RightOnly gives Different, and Identical then Deleted stays Identical.
        /// </summary>
        public static CompareState Combine(this CompareState oldState, CompareState newState)
        {
            switch (oldState)
            {
                case CompareState.None:
                    return newState;
                // Identical ignores None and Deleted but gives way to any other state, so
                // Identical combined with LeftOnly yields LeftOnly.
                case CompareState.Identical:
                    if (newState == CompareState.None || newState == CompareState.Deleted)
                    {
                        return CompareState.Identical;
                    }
                    else
                    {
                        return newState;
                    }

                case CompareState.Different:
                    return CompareState.Different;

                // A one-sided state stays one-sided until it meets the opposite side or Different,
                // which turns the result into Different.
                case CompareState.LeftOnly:
                    switch (newState)
                    {
                        case CompareState.RightOnly:
                        case CompareState.Different:
                            return CompareState.Different;
                        case CompareState.LeftOnly:
                        case CompareState.Identical:
                        case CompareState.None:
                        case CompareState.Deleted:
                            return CompareState.LeftOnly;
                    }
                    // Reached only when newState is outside the listed values. Control then leaves
                    // the outer switch and reaches the exception below.
                    break;

                case CompareState.RightOnly:
                    switch (newState)
                    {
                        case CompareState.Different:
                        case CompareState.LeftOnly:
                            return CompareState.Different;
                        case CompareState.RightOnly:
                        case CompareState.Identical:
                        case CompareState.None:
                        case CompareState.Deleted:
                            return CompareState.RightOnly;
                    }
                    break;

                // Deleted is dropped in favour of any other non-None state, so Deleted combined
                // with Identical yields Identical.
                case CompareState.Deleted:
                    if (newState == CompareState.None)
                    {
                        return oldState;
                    }
                    else
                    {
                        return newState;
                    }
            }
            // Thrown for an oldState that no case handles, or for an unknown newState after
            // LeftOnly or RightOnly.
            throw new ArgumentException("The arguments are not valid CompareStates");
        }
    }
}
