/// <summary>
/// Negative values pick automatic modes, zero means no threads, and positive values give the exact
/// thread count, up to eight. Under AutomaticLowLoad, 2 processors gives no threads, 4 gives one
/// and 6 gives two.
/// </summary>
public enum ThreadCount {
	/** Will run without threads if the maximum number of processers in the computer is 2 or less. Run exactly one thread if the maximum number of processors is 3 or 4 (2 cores with hyperthreading). And finally it will run exactly two threads if the maximum number of processors is 5 or more (usually 3-8 cores with or without multithreading).\n
	 * Common sense dictates that generating paths should be done on separate threads since that allows them to be calculated without affecting rendering of the game. */
	AutomaticLowLoad = -1,

	/** One thread will always be used even if the CPU is single core at the moment. If the processor has many cores, more threads will be created  \see #ThreadCount for more info */
	AutomaticHighLoad = -2,

	/** No multithreading, all calculations will run as coroutines which are run at the end of a frame (or multiple times during a frame with some frame spreading) */
	None = 0,

	/** All threading paths will be put in the same queue and processed by 1 thread */
	One = 1,

	/** Two threads will be active for processing paths in the queue */
	Two = 2,

	/** Three threads will be active for processiong paths in the queue */
	Three = 3,

	/** Four threads will be active for processing paths in the queue */
	Four = 4,

	/** Five threads will be active for processing paths in the queue */
	Five = 5,

	/** Six threads will be active for processing paths in the queue */
	Six = 6,

	/** Seven threads will be active for processing paths in the queue */
	Seven = 7,

	/** Eight threads will be active for processing paths in the queue */
	Eight = 8,
}
