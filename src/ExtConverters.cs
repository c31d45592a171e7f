namespace EvbeRix
{
    class ExtConverters
    {
    }
}
