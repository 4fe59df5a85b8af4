/*
 * Declares IMediaInfo in the AlnoTro namespace as an interface with no members.
 */
namespace AlnoTro {
    public interface IMediaInfo {
    }
}
