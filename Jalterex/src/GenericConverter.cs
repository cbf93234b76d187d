namespace Jalterex
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    /// <summary>
    /// Provides casting to specific objects.
    /// </summary>
    public static class GenericConverter
    {
        /// <summary>
        /// Transforms object. <br/>
        /// Output objects should be of compatible type in order to avoid exceptions.
        /// </summary>
        /// <typeparam name="TInput">Type of input object.</typeparam>
        /// <typeparam name="TOutput">Type of output object.</typeparam>
        /// <param name="input">Object of input type.</param>
        /// <returns>Converted object.</returns>
        /// <exception cref="System.InvalidCastException">Thrown if input type is not compatible with output type.</exception>
        public static TOutput Convert<TInput, TOutput>(TInput input)
            where TInput : class
            where TOutput : class
        {
            // A null input is passed through and yields null rather than throwing.
            TOutput res = default(TOutput);
            if (input != null)
            {
                // The as-cast only succeeds for reference-compatible types; user-defined
                // conversion operators are not applied.
                res = input as TOutput;

                if (res == null)
                    throw new InvalidCastException(
                        string.Format(CultureInfo.CurrentCulture, "From type {0} to {1}", input.GetType(), typeof(TOutput)));
            }
            return res;
        }

        /// <summary>
        /// Transforms colllection of objects into new one.
        /// </summary>
        /// <typeparam name="TInput">Item type of input collection.</typeparam>
        /// <typeparam name="TOutput">Item type of output collection.</typeparam>
        /// <param name="inCol">Input collection.</param>
        /// <returns>List of objects of output type.</returns>
        public static List<TOutput> ConvertCollection<TInput, TOutput>(System.Collections.Generic.ICollection<TInput> inCol)
            where TInput : class
            where TOutput : class
        {
            if (inCol == null)
                throw new ArgumentNullException("inCol");

            // Capacity is preset to the input count, so the result always has exactly one entry
            // per input item.
            List<TOutput> ret = new List<TOutput>(inCol.Count);
            foreach (TInput item in inCol)
            {
                // Null items stay null in the output; an incompatible item throws and aborts the
                // whole conversion.
                ret.Add(Convert<TInput, TOutput>(item));
            }
            return ret;
        }

        /// <summary>
        /// Converts object to enumeration.
        /// </summary>
        /// <typeparam name="TEnum">Type of enumeration.</typeparam>
        /// <param name="value">Value of type <c>object</c>. Should be an enumeration contained inside <c>object</c>.</param>
        /// <returns>Converted result.</returns>
        /// <exception cref="ArgumentNullException">Thrown if value is null.</exception>
        public static TEnum ToEnum<TEnum>(object value)
        {
            if (value == null)
                throw new ArgumentNullException("value");
            // Enum.ToObject accepts an enum value or an integral value and keeps it even if no
            // named member matches.
            return (TEnum)Enum.ToObject(typeof(TEnum), value);
        }

        /// <summary>
        /// Casts a value from one type of enumeration to another one.
        /// </summary>
        /// <typeparam name="TEnumOutput">Resulting type of enumeration.</typeparam>
        /// <typeparam name="TEnumInput">Original type of enumeration.</typeparam>
        /// <param name="value">Original value.</param>
        /// <returns>Converted result.</returns>
        public static TEnumOutput EnumToEnum<TEnumOutput, TEnumInput>(TEnumInput value)
        {
            Type inT = typeof(TEnumInput);
            Type outT = typeof(TEnumOutput);

            if (!inT.IsEnum)
                throw new ArgumentException("value is not enumeration type");
            if (!outT.IsEnum)
                throw new ArgumentException("Result is not enumeration type");

            // The conversion goes through the underlying numeric value, so members map by number,
            // not by name.
            return (TEnumOutput)Enum.ToObject(outT, value);
        }
    }
}
