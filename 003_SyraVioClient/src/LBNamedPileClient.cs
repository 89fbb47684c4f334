/*
 * Connects to a named pipe on the local machine and runs a request/reply loop. Each line read from
 * the server goes to the shared ServiceInfoProcesser, and its reply is written back as one line.
 * The reader and writer fields are set inside StartNamedPileClient, so NamedPipeReadInClient and
 * NamedPipeWriteInClient work only while that loop runs. The loop ends when the server closes the
 * pipe, and any exception ends it silently.
 */
using System;
using System.IO.Pipes;
using System.IO;

namespace SyraVioClient
{
    class LBNamedPileClient
    {
        //命名管道
        private NamedPipeClientStream m_PipeClient;
        private StreamWriter m_StreamWriter;
        private StreamReader m_StreamReader;

        public LBNamedPileClient()
        {
           
        }

        /// <summary>
        /// 启动命名管道客户端
        /// </summary>
        /// <param name="strPileName"></param>
        public void StartNamedPileClient(string strPileName)
        {
            try
            {
                // The server name "." means the local machine; the using block disposes the pipe
                // when the loop ends or an exception leaves it.
                using (this.m_PipeClient = new NamedPipeClientStream(".", strPileName))
                {
                    // Connect with no timeout blocks until the server side of the pipe is
                    // available.
                    this.m_PipeClient.Connect();

                    if (false == this.m_PipeClient.IsConnected )
                    {
                        return;
                    }
                    //创建读写流
                    this.m_StreamWriter = new StreamWriter(this.m_PipeClient);
                    this.m_StreamReader = new StreamReader(this.m_PipeClient) ;
                        

                    string strResult;
                    string strServerCmd;
                    ServiceInfoProcesser processer = ServiceInfoProcesser.GetInstance();
                    while (true)
                    {
                        strResult = NamedPipeReadInClient(); //从服务器端读取指令

                        // ReadLine returns null at end of stream, when the server has closed its
                        // end; this is the only normal way out of the loop.
                        if(null == strResult)
                        {
                            break;
                        }

                        // Unknown command codes yield null, which WriteLine sends as an empty
                        // line, so the server still gets one reply line per request.
                        strServerCmd = processer.ExeculteLBNetMath(strResult);
                        NamedPipeWriteInClient(strServerCmd); //像服务端发送消息

                    }

                }
            }
            catch( System.Exception)
            {
                
            }
        }

        /// <summary>
        /// 从服务端读入命令
        /// </summary>
        /// <returns></returns>
        public string NamedPipeReadInClient()
        {
            return this.m_StreamReader.ReadLine();
        }

        /// <summary>
        /// 向服务端写入数据
        /// </summary>
        /// <param name="strInput"></param>
        public void NamedPipeWriteInClient(string strInput)
        {
            this.m_StreamWriter.WriteLine(strInput);
            // Flush pushes the reply out of the StreamWriter buffer at once; without it the server
            // could wait for an answer still held in the buffer.
            this.m_StreamWriter.Flush();
        }
    }
}
