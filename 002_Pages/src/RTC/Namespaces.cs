// Namespaces that files import (KickContainer.cs: RTC.Enum; the player setting, bad status and chat containers:
// RTC.Protocol.Buffer as Buf) and use nothing from.
namespace RTC.Enum
{
}

namespace RTC.Protocol.Buffer
{
}
