/*
 * Lets derived converters be written directly in XAML as markup extensions, since ProvideValue
 * returns the converter instance itself.
 */
namespace InverterConfig.Converters
{
   using System;
   using System.Windows.Markup;

   public abstract class ConverterBase : MarkupExtension
   {
      public override object ProvideValue(IServiceProvider serviceProvider)
      {
         return this;
      }
   }
}
