namespace Jalterex.Localization
{
	using System;
	using System.Resources;
	using System.Reflection;
	using System.Globalization;
	using System.ComponentModel;

	using Jalterex.ScopedStorage;

	/// <summary>
	/// Класс, описывающий механизм преобразования типа System.Boolean
	/// в спецификциях AT1000.
	/// </summary>
	public class BooleanTypeConverted : TypeConverter
	{
		/// <summary>
		/// Базовое имя ресурсного файла.
		/// </summary>
		private string resourceBaseName = "Jalterex.Properties.Resources";
        
		/// <summary>
		/// Менеджер ресурсов
		/// </summary>
		private ResourceManager resourceManager = null;

		/// <summary>
		/// Конструктор класса.
		/// </summary>
		public BooleanTypeConverted()
		{
			// Некоторые ссылки на текущую сборку.
			Assembly assembly = Assembly.GetAssembly(typeof(BooleanTypeConverted));
            
			// Инициализация менеджера ресурсов
			this.resourceManager = new ResourceManager(this.resourceBaseName, assembly);
		}


		#region Перегрузка методов базового класса

		/// <summary>
		/// Определяет, можно ли преобразовать исходный объект в объект типа 
		/// System.Boolean.
		/// </summary>
		/// <param name="context">Контекст.</param>
		/// <param name="sourceType">Исходный объект.</param>
		/// <returns>
		/// Возвращает true если исходный объект можно преобразовать в 
		/// объект типа System.Boolean.
		/// </returns>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			// Only strings are handled here, and other source types go to the base converter.
			return (sourceType == typeof(string)) ? true : base.CanConvertFrom(context, sourceType);
		}

		/// <summary>
		/// Определяет, можно ли преобразовать исходный объект в объект типа 
		/// System.Boolean.
		/// </summary>
		/// <param name="context">Контекст.</param>
		/// <param name="destinationType">Исходный объект.</param>
		/// <returns>
		/// Возвращает true если исходный объект можно преобразовать в 
		/// объект типа System.Boolean.
		/// </returns>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return (destinationType == typeof(string)) ? true : base.CanConvertTo(context, destinationType);
		}

		/// <summary>
		/// Конвертирует исходный объект в объект типа System.Boolean.
		/// </summary>
		/// <param name="context">Контекст.</param>
		/// <param name="culture">Региональная культура.</param>
		/// <param name="value">Исходный объект.</param>
		/// <returns>Ссылку на объект типа System.Boolean.</returns>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			// A null value throws here, because GetType is called on it.
			if ( value.GetType() == typeof(string) )
			{
				// Names are resolved with the current UI culture, and the culture argument is not
				// used for lookup.
				string trueString = this.resourceManager.GetString("Boolean_True");
				string falseString = this.resourceManager.GetString("Boolean_False");

				// The match is exact and case-sensitive. Text that matches neither string, or a
				// missing resource, ends in the exception below.
				if ( ((string)value).Equals(trueString) )
				{ 
					return true;
				}
				else if ( ((string)value).Equals(falseString) )
				{
					return false;
				}

				throw new Exception("True/False values converting error.");
			}

			return base.ConvertFrom(context, culture, value);
		}

		/// <summary>
		/// Конвертирует исходный объект в объект типа string.
		/// </summary>
		/// <param name="context">Контекст.</param>
		/// <param name="culture">Региональная культура.</param>
		/// <param name="value">Исходный объект.</param>
		/// <param name="destinationType">Конечный объект.</param>
		/// <returns>Строковое представление.</returns>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if ( destinationType == typeof(string) )
			{
				// bool formats as "True" or "False", so the resource keys are "Boolean_True" and
				// "Boolean_False", the same keys ConvertFrom reads.
				string str = "Boolean_" + string.Format(CultureInfo.InvariantCulture, "{0}", (bool)value);
				string result = this.resourceManager.GetString(str);

				// When a resource is missing, "True" or "False" is returned. ConvertFrom would
				// only accept that text back if the matching resource holds the same string.
				return (result == null) ? string.Format(CultureInfo.InvariantCulture, "{0}", (bool)value) : result;
			}
      
			return base.ConvertTo(context, culture, value, destinationType);
		}

		/// <summary>
		/// Возвращает признак поддержки выбора значения свойства из списка значений.
		/// </summary>
		/// <param name="context">Контекст</param>
		/// <returns>true - если поддержка выбора имеется.</returns>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			// Lets designers offer a pick list of values.
			return true;
		}

		/// <summary>
		/// Возвращает список возможных значений для типа System.Boolean.
		/// </summary>
		/// <param name="context">Контекст.</param>
		/// <returns>Список возможных значений.</returns>
		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// true comes first, so it is listed first in the pick list.
			bool[] values = new bool[] {true, false};
			return new StandardValuesCollection(values);
		}
		#endregion
	}
}
