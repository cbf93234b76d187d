using System;

namespace Jalterex.Collections
{
    /// <summary>
    /// Closed interval: both bounds are inclusive in every test. Nothing keeps LowerBound &lt;=
    /// UpperBound, yet the operations assume it.
    /// </summary>
    public class Range<T> where T : IComparable<T>
    {
        private T _lowerBound;
        private T _upperBound;

        /// <summary>
        /// Bounds start as default(T). For a reference type they are null, and comparisons throw
        /// until the bounds are set.
        /// </summary>
        public Range()
        {
        }

        public Range(T lowerBound, T upperBound)
        {
            _lowerBound = lowerBound;
            _upperBound = upperBound;
        }

        public T LowerBound
        {
            get { return _lowerBound; }
            set { _lowerBound = value; }
        }

        public T UpperBound
        {
            get { return _upperBound; }
            set { _upperBound = value; }
        }

        /// <summary>
        /// Returns a value that indicates whether this Range contains a specified
        /// value.
        /// </summary>
        public bool Contains(T value)
        {
            // Inclusive at both ends, so [1,5] contains 1 and 5.
            return (LowerBound.CompareTo(value) <= 0 && UpperBound.CompareTo(value) >= 0);
        }

        /// <summary>
        /// Returns a value that indicates whether this Range contains a specified
        /// Range.
        /// </summary>
        public bool Contains(Range<T> value)
        {
            // True when value lies wholly inside this range. Equal ranges contain each other.
            return (LowerBound.CompareTo(value.LowerBound) <= 0 && UpperBound.CompareTo(value.UpperBound) >= 0);
        }

        /// <summary>
        /// Returns a value that indicates whether this range is contained by a
        /// specified Range.
        /// </summary>
        public bool IsContainedBy(Range<T> value)
        {
            return (value.Contains(this));
        }

        /// <summary>
        /// Returns a value that indicates whether this Range overlaps a
        /// specified Range.
        /// </summary>
        public bool Overlaps(Range<T> value)
        {
            // Checks both directions so that a range nested inside the other also counts. Touching
            // ends overlap: [1,3] and [3,5] share 3.
            return (Contains(value.LowerBound) || Contains(value.UpperBound) || value.Contains(LowerBound) || value.Contains(UpperBound));
        }

        /// <summary>
        /// Returns a new Range that represents the intersection of this Range
        /// and a specified Range.
        /// </summary>
        public Range<T> Intersect(Range<T> value)
        {
            // Returns null for disjoint ranges.
            if (!Overlaps(value))
                return null;

            T lower;

            // Takes the larger lower bound and the smaller upper bound. For example, [1,5] and
            // [3,8] give [3,5].
            if (LowerBound.CompareTo(value.LowerBound) > 0)
            {
                lower = LowerBound;
            }
            else
            {
                lower = value.LowerBound;
            }

            if (UpperBound.CompareTo(value.UpperBound) < 0)
            {
                return new Range<T>(lower, UpperBound);
            }

            return new Range<T>(lower, value.UpperBound);
        }

        /// <summary>
        /// Returns a new Range that represents the union of this range and
        /// a specified range.
        /// </summary>
        public Range<T> Union(Range<T> value)
        {
            // Returns null when the ranges neither overlap nor meet end to end.
            if (!IsContiguousWith(value))
                return null;

            if (Contains(value))
            {
                // Returns this instance, not a copy, so changing the result changes this range.
                // The same holds for value below.
                return this;
            }

            if (value.Contains(this))
            {
                return value;
            }

            T lower;

            // Takes the smaller lower bound and the larger upper bound. For example, [1,3] and
            // [3,5] give [1,5].
            if (LowerBound.CompareTo(value.LowerBound) < 0)
            {
                lower = LowerBound;
            }
            else
            {
                lower = value.LowerBound;
            }

            if (UpperBound.CompareTo(value.UpperBound) > 0)
            {
                return new Range<T>(lower, UpperBound);
            }

            return new Range<T>(lower, value.UpperBound);
        }

        /// <summary>
        /// Returns a value that indicates whether this Range and a specified
        /// Range form a contiguous range with no intervening values.
        /// </summary>
        public bool IsContiguousWith(Range<T> range)
        {
            if (Overlaps(range) || range.Overlaps(this) || range.Contains(this) || Contains(range))
            {
                return true;
            }           

            // Only exactly equal ends count here. For integers, [1,2] and [3,4] are not
            // contiguous.
            return UpperBound.Equals(range.LowerBound) || LowerBound.Equals(range.UpperBound);
        }

        /// <summary>
        /// Returns a new Range that represents the set of all elements in
        /// this range that are not also in the specified range.
        /// </summary>
        /// <remarks>
        /// this.LowerBound       this.UpperBound
        /// |                     |
        /// [ v1 ---------------- v2 ]
        ///      [ v3 -------- v4 ]
        ///      |             |
        /// value.LowerBound   value.UpperBound
        /// 
        /// Complement will result to [ v1, v3 ] range.
        /// </remarks>
        public Range<T> Complement(Range<T> value)
        {
            // Returns null unless value lies within this range.
            if (!Contains(value))
                return null;

            if (Overlaps(value))
            {
                T lower;

                if (LowerBound.CompareTo(value.LowerBound) >= 0 && LowerBound.CompareTo(value.UpperBound) < 0)
                {
                    lower = value.UpperBound;
                }
                else
                {
                    lower = LowerBound;
                }

                if (UpperBound.CompareTo(value.LowerBound) > 0 && LowerBound.CompareTo(value.LowerBound) < 0)
                {
                    return new Range<T>(lower, value.LowerBound);
                }

                return new Range<T>(lower, UpperBound);
            }

            return this;
        }

        public override string ToString()
        {
            return string.Format("[{0}, {1}]", LowerBound, UpperBound);
        }

        public override bool Equals(object obj)
        {
            Range<T> value = obj as Range<T>;
            // Compares bounds with CompareTo, so bounds that compare equal count as equal even if
            // their Equals says otherwise.
            if (value != null && LowerBound.CompareTo(value.LowerBound) == 0 && UpperBound.CompareTo(value.UpperBound) == 0)
                return true;

            return false;
        }

        public override int GetHashCode()
        {
            // XOR gives [a,b] and [b,a] the same hash. Equals still tells them apart.
            return LowerBound.GetHashCode() ^ UpperBound.GetHashCode();
        }
    }

    /// <summary>
    /// A range with a payload. Equals also compares Value via object.Equals, so two null values
    /// match.
    /// </summary>
    public class Range<TKey, TValue> : Range<TKey> where TKey : IComparable<TKey>
    {
        private TValue _value;

        public Range()
        {
        }

        public Range(TKey lowerBound, TKey upperBound)
            : base(lowerBound, upperBound)
        {
        }

        public Range(TKey lowerBound, TKey upperBound, TValue value)
            : this(lowerBound, upperBound)
        {
            _value = value;
        }

        public TValue Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public override string ToString()
        {
            return string.Format("[{0}, {1}] = {2}", LowerBound, UpperBound, Value);
        }

        public override bool Equals(object obj)
        {
            Range<TKey, TValue> value = obj as Range<TKey, TValue>;
            if (value != null && LowerBound.CompareTo(value.LowerBound) == 0 && UpperBound.CompareTo(value.UpperBound) == 0 && object.Equals(Value, value.Value))
                return true;

            return false;
        }

        public override int GetHashCode()
        {
            return LowerBound.GetHashCode() ^ UpperBound.GetHashCode() ^ (Value == null ? 0 : Value.GetHashCode());
        }
    }
}
