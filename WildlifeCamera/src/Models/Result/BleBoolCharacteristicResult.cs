/*
 * Immutable pair of a bool result and a flag telling whether an exception occurred while getting
 * it.
 */
namespace WildlifeCamera.Models.Result
{
	public class BleBoolCharacteristicResult
	{
		public bool Result { get; private set; }

		public bool HasException { get; private set; }


		public BleBoolCharacteristicResult(bool result, bool hasException)
		{
			this.Result = result;
			this.HasException = hasException;
		}
	}
}
