/*
 * Pairs a typed value with display text, and shows empty text when Text is null.
 */
namespace SelsaRen.Pump.Core.Helpers
{
	internal sealed class ComboBoxItem<T>
	{
		public string Text { get; set; }
		public T Value { get; set; }

		public override string ToString()
		{
			return Text ?? string.Empty;
		}
	}
}
