/** Simple void delegate with no parameters.
 */
public delegate void OnVoidDelegate ();
