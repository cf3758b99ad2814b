using System.ComponentModel.DataAnnotations;
#if CLIENT
using Nine.Formatting;
#endif

namespace Nine.Service
{
}
