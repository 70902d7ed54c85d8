/** Logging mode for the built in logger.
 */
public enum PathLog {
	/// <summary>
	/// Numeric order does not track verbosity: OnlyErrors is 4 yet logs less than Normal.
	/// </summary>
	None,			/**< No logging */
	Normal,			/**< Normal logging, logs basic information about what is happening */
	Heavy,			/**< In-depth logging, Logs as much as possible along with stack traces for where paths are requested */
	InGame,			/**< Logs a small summary of the latest path in the top left corner of the screen */
	OnlyErrors		/**< Only log errors to the console */
}
