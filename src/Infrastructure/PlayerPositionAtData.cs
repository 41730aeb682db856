using UnityEngine;
using UnityEngine.UI.Extensions;

namespace Infrastructure
{
   
}
