/*
 * Five states, CALM through DEATH, with values 0 to 4.
 */
namespace StateStuff
{
    public enum State
    {
        CALM,
        ALERTED,
        ENRAGED,
        FURIOUS,
        DEATH
    }
}
