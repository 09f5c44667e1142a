/*
 * Five text language options, listed as EN, ES, CH, JA and RU.
 */
namespace Game
{
	public enum TextLanguage{ EN, ES, CH, JA, RU };
}
