namespace System
{
}
