/*
 * Three moods; the declared order makes Angry 0, Happy 1 and Impatient 2.
 */
namespace Lanvano.BurgerMaker
{
    public enum CustomerMood
    {
        Angry,
        Happy,
        Impatient
    }
}
