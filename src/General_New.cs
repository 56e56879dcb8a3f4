// The player's script under its other name; it shares General's flags.
public class General_New : General
{
}
