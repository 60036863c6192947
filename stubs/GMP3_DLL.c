/*
 * GMP3_DLL.c - plain stand-in for the fiscal register's native library GMP3_DLL.dll.
 *
 * The real library and the register are a device that does not exist here. This file exports
 * every function IntegrationCore/src/DllOperations.cs imports, with the same signatures, and
 * forwards each exchange over TCP to the register stand-in at the ip:port given in COMPARAM: one
 * connection per exchange (connect, write the request bytes, read the reply until the server
 * closes the connection or the buffer is full, close). No encryption, no real pairing protocol.
 * A bulk reply (Client_SendData) starts with one status byte from the register stand-in: 0, or
 * the response code of a refused request, which then fails the call with the reply bytes.
 *
 * Build: gcc -shared -fPIC -O2 -o <dir>/extra/GMP3_DLL.dll stubs/GMP3_DLL.c
 *        (IntegrationCore.csproj does this before it builds.)
 *
 * Pairing (Client_PairDevice / Server_PairDevice, both the same): sends FF 8A 01 00 and expects
 * FF 8E 01 <len> ... DF 82 04 <n> <n ASCII bytes of the fiscal id> ...   (BER lengths).
 *
 * Return values: 0 on success, non-zero (1) on failure; GetErrorCode() then gives the last
 * failure's code (it is not cleared by later successful calls): the register's response code of
 * a refused bulk request, or
 *   61  GMP_ERR_CONNECT      could not connect (refused, unreachable, timed out)
 *   62  GMP_ERR_SEND         writing the request failed
 *   63  GMP_ERR_RECV         reading the reply failed or timed out
 *   64  GMP_ERR_REPLY        empty reply, or a pairing reply not in the expected layout
 *   65  GMP_ERR_PARAM        bad argument (NULL pointer, ip not IPv4 dotted, bad port, negative length)
 *   66  GMP_ERR_MEMORY       out of memory
 *   67  GMP_ERR_UNSUPPORTED  server mode (Server_Receive / Server_Send) is not supported
 * The codes lie in a gap of the library's FcrError numbering (59..79 have no named member), so
 * they are not mistaken for a register response code.
 *
 * COMPARAM.timeout is in seconds (the library passes 30, or 2000 for bulk data); it is used as the
 * connect, send and receive timeout, capped at 60 s (0 or less means 30 s).
 */
#define _POSIX_C_SOURCE 200112L

#include <errno.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include <sys/socket.h>
#include <sys/time.h>
#include <netinet/in.h>
#include <arpa/inet.h>

#define GMP_ERR_CONNECT      61
#define GMP_ERR_SEND         62
#define GMP_ERR_RECV         63
#define GMP_ERR_REPLY        64
#define GMP_ERR_PARAM        65
#define GMP_ERR_MEMORY       66
#define GMP_ERR_UNSUPPORTED  67

#define GMP_FAIL 1

#define TRANSMIT_BUF_SIZE   2048               /* size of the caller's recvBuf */
#define SERIAL_BUF_SIZE     13                 /* size of the caller's szSerialNo */
#define BULK_BUF_SIZE       (4 * 1024 * 1024)
#define DEFAULT_TIMEOUT_S   30
#define MAX_TIMEOUT_S       60

#ifndef MSG_NOSIGNAL
#define MSG_NOSIGNAL 0
#endif

#pragma pack(push, 1)
typedef struct COMPARAM {
    char ip[16];
    int32_t port;
    uint8_t commType;
    int32_t timeout;
} COMPARAM;
#pragma pack(pop)

static volatile int g_lastError = 0;

static int fail(int code)
{
    g_lastError = code;
    return GMP_FAIL;
}

/* Connects to cp->ip:cp->port with the COMPARAM timeout on connect, send and receive; returns the
 * socket or -1 with the error code set. */
static int open_conn(const COMPARAM *cp)
{
    char ip[sizeof(cp->ip) + 1];
    struct sockaddr_in addr;
    struct timeval tv;
    int fd;

    memcpy(ip, cp->ip, sizeof(cp->ip));
    ip[sizeof(cp->ip)] = '\0';
    memset(&addr, 0, sizeof(addr));
    addr.sin_family = AF_INET;
    addr.sin_port = htons((uint16_t)cp->port);
    if (inet_pton(AF_INET, ip, &addr.sin_addr) != 1 || cp->port <= 0 || cp->port > 65535) {
        fail(GMP_ERR_PARAM);
        return -1;
    }
    tv.tv_sec = cp->timeout <= 0 ? DEFAULT_TIMEOUT_S : cp->timeout > MAX_TIMEOUT_S ? MAX_TIMEOUT_S : cp->timeout;
    tv.tv_usec = 0;
    fd = socket(AF_INET, SOCK_STREAM, 0);
    if (fd < 0) {
        fail(GMP_ERR_CONNECT);
        return -1;
    }
    setsockopt(fd, SOL_SOCKET, SO_RCVTIMEO, &tv, sizeof(tv));
    setsockopt(fd, SOL_SOCKET, SO_SNDTIMEO, &tv, sizeof(tv));
    if (connect(fd, (struct sockaddr *)&addr, sizeof(addr)) != 0) {
        close(fd);
        fail(GMP_ERR_CONNECT);
        return -1;
    }
    return fd;
}

/* One exchange: connect, send, read the reply until the server closes or buf is full, close.
 * Calls interrupted by a signal (Mono's runtime uses them) are retried. */
static int exchange(const COMPARAM *cp, const unsigned char *req, int reqLen,
                    unsigned char *buf, int size, int *outLen)
{
    int fd, done = 0, rc = 0;

    *outLen = 0;
    if (cp == NULL || (req == NULL && reqLen > 0) || reqLen < 0) return fail(GMP_ERR_PARAM);
    fd = open_conn(cp);
    if (fd < 0) return GMP_FAIL;
    while (done < reqLen && rc == 0) {
        ssize_t n = send(fd, req + done, (size_t)(reqLen - done), MSG_NOSIGNAL);
        if (n > 0) done += (int)n;
        else if (n < 0 && errno == EINTR) continue;
        else rc = fail(GMP_ERR_SEND);
    }
    while (rc == 0 && *outLen < size) {
        ssize_t n = recv(fd, buf + *outLen, (size_t)(size - *outLen), 0);
        if (n > 0) *outLen += (int)n;
        else if (n == 0) break;
        else if (errno != EINTR) rc = fail(GMP_ERR_RECV);
    }
    close(fd);
    if (rc == 0 && *outLen == 0) rc = fail(GMP_ERR_REPLY);
    return rc;
}

/* BER length at p[*pos]; returns -1 if malformed or past end. */
static long ber_len(const unsigned char *p, int end, int *pos)
{
    long v = 0;
    int i, k;
    if (*pos >= end) return -1;
    if (p[*pos] < 0x80) return p[(*pos)++];
    k = p[(*pos)++] & 0x7F;
    if (k < 1 || k > 3 || *pos + k > end) return -1;
    for (i = 0; i < k; i++) v = (v << 8) | p[(*pos)++];
    return v;
}

static int pair(char *szSerialNo, COMPARAM *comParam)
{
    static const unsigned char req[4] = { 0xFF, 0x8A, 0x01, 0x00 };
    unsigned char reply[TRANSMIT_BUF_SIZE];
    int len = 0, pos, end;
    long content;

    if (szSerialNo == NULL) return fail(GMP_ERR_PARAM);
    memset(szSerialNo, 0, SERIAL_BUF_SIZE);
    if (exchange(comParam, req, sizeof(req), reply, sizeof(reply), &len) != 0) return GMP_FAIL;

    if (len < 4 || reply[0] != 0xFF || reply[1] != 0x8E || reply[2] != 0x01)
        return fail(GMP_ERR_REPLY);
    pos = 3;
    content = ber_len(reply, len, &pos);
    if (content < 0 || pos + content > len) return fail(GMP_ERR_REPLY);
    end = pos + (int)content;

    /* Walk the TLVs of the content and pick out DF 82 04 (the fiscal id). */
    while (pos < end) {
        unsigned long tag = reply[pos++];
        long vlen;
        if ((tag & 0x1F) == 0x1F) {
            int more;
            do {
                if (pos >= end) return fail(GMP_ERR_REPLY);
                more = reply[pos] & 0x80;
                tag = (tag << 8) | reply[pos++];
            } while (more);
        }
        vlen = ber_len(reply, end, &pos);
        if (vlen < 0 || pos + vlen > end) return fail(GMP_ERR_REPLY);
        if (tag == 0xDF8204UL) {
            int n = (int)vlen;
            if (n == 0) return fail(GMP_ERR_REPLY);
            if (n > SERIAL_BUF_SIZE - 1) n = SERIAL_BUF_SIZE - 1;
            memcpy(szSerialNo, reply + pos, (size_t)n);
            return 0;
        }
        pos += (int)vlen;
    }
    return fail(GMP_ERR_REPLY);
}

static int transmit(COMPARAM *comParam, const unsigned char *sendBuf, int sendLen,
                    unsigned char *recvBuf, short *rcvLen)
{
    int len = 0, rc;
    if (rcvLen != NULL) rcvLen[0] = 0;
    if (recvBuf == NULL || rcvLen == NULL) return fail(GMP_ERR_PARAM);
    rc = exchange(comParam, sendBuf, sendLen, recvBuf, TRANSMIT_BUF_SIZE, &len);
    if (rc != 0) return rc;
    rcvLen[0] = (short)len;
    return 0;
}

/* ---- exported functions ---- */

int SetTerminalInfo(const char *serialNumber, const char *strEcrVendorName, const char *model)
{
    (void)serialNumber; (void)strEcrVendorName; (void)model;   /* the stand-in uses none of them */
    return 0;
}

int Client_PairDevice(char *szSerialNo, COMPARAM *comParam)
{
    return pair(szSerialNo, comParam);
}

int Server_PairDevice(char *szSerialNo, COMPARAM *comParam)
{
    return pair(szSerialNo, comParam);
}

int Server_Receive(const char *szSerialNo, COMPARAM *comParam, unsigned char *rcvBuf,
                   short *rcvLen, unsigned char bEnc)
{
    (void)szSerialNo; (void)comParam; (void)rcvBuf; (void)bEnc;
    if (rcvLen != NULL) rcvLen[0] = 0;
    return fail(GMP_ERR_UNSUPPORTED);
}

int Server_Send(const char *szSerialNo, COMPARAM *comParam, const unsigned char *sendBuf,
                int sendLen, unsigned char bEnc)
{
    (void)szSerialNo; (void)comParam; (void)sendBuf; (void)sendLen; (void)bEnc;
    return fail(GMP_ERR_UNSUPPORTED);
}

int Client_TransmitMsgClear(const char *szSerialNo, COMPARAM *comParam,
                            const unsigned char *sendBuf, int sendLen,
                            unsigned char *recvBuf, short *rcvLen)
{
    (void)szSerialNo;
    return transmit(comParam, sendBuf, sendLen, recvBuf, rcvLen);
}

int Client_TransmitMsg(const char *szSerialNo, COMPARAM *comParam,
                       const unsigned char *sendBuf, int sendLen,
                       unsigned char *recvBuf, short *rcvLen)
{
    (void)szSerialNo;   /* no encryption in the stand-in */
    return transmit(comParam, sendBuf, sendLen, recvBuf, rcvLen);
}

int Client_SendData(const char *szSerialNo, COMPARAM *comParam, const unsigned char *sendBuf,
                    int sendLen, unsigned char **recvBuf, int *rcvLen, unsigned char bEnc)
{
    unsigned char *buf;
    int len = 0, status;
    (void)szSerialNo; (void)bEnc;

    if (recvBuf != NULL) *recvBuf = NULL;
    if (rcvLen != NULL) rcvLen[0] = 0;
    if (recvBuf == NULL || rcvLen == NULL) return fail(GMP_ERR_PARAM);
    buf = (unsigned char *)malloc(BULK_BUF_SIZE);
    if (buf == NULL) return fail(GMP_ERR_MEMORY);
    if (exchange(comParam, sendBuf, sendLen, buf, BULK_BUF_SIZE, &len) != 0) {
        free(buf);
        return GMP_FAIL;
    }
    /* The status byte goes; the reply bytes are handed on even when the register refused. */
    status = buf[0];
    memmove(buf, buf + 1, (size_t)(len - 1));
    *recvBuf = buf;
    rcvLen[0] = len - 1;
    return status == 0 ? 0 : fail(status);
}

int Disconnect(int iCommType)
{
    (void)iCommType;    /* every exchange already closes its connection */
    return 0;
}

int GetErrorCode(void)
{
    return g_lastError;
}

int DLL_FreeMem(unsigned char *bBlock)
{
    free(bBlock);
    return 0;
}
