/** Defines constants for the #CompleteState property.
 */
public enum PathCompleteState {
	/** The path is not calculated yet.
	 * */
	NotCalculated,
	
	/** The path failed or an error occurred during the calculation.
	 * \see ErrorMessage
	 */
	Error,
	
	/** The path was calculated successfully */
	Complete,
	
	/** The path calculation was only partially completed.
	 * 
	 * This can for example be set for paths with the Path.endingCondition set to
	 * a ABPathEndingCondition and that ending condition did not require a direct path.
	 * */
	Partial
}
