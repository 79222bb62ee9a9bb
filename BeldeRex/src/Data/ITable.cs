/*
 * Exposes a settable DataTable and an asynchronous load that takes an optional file name and a
 * cancellation token.
 */
using System.Data;
using System.Threading;
using System.Threading.Tasks;

namespace BeldeRex.Data
{
    public interface ITable
    {
        DataTable Table { get; set; }
        Task<bool> LoadAsync(string? fileName = null, CancellationToken cancellationToken = default);
    }
}
