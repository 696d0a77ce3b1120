/*
 * Namespace holding an empty public ServerStub class with no members.
 */
namespace AnsycSocketServer3._5
{
    public class ServerStub
    {

    }

}
