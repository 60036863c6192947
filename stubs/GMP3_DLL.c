/*
 * GMP3_DLL.c - plain stand-in for the fiscal register's native library GMP3_DLL.dll.
 *
 * The real library and the register are a device that does not exist here. This file exports
 * every function 002_IntegrationCore/src/DllOperations.cs imports, with the same signatures, and
 * forwards each exchange over TCP to the register stand-in at the ip:port given in COMPARAM: one
 * connection per exchange (connect, write the request bytes, read the reply until the server
 * closes the connection or the buffer is full, close). No encryption, no real pairing protocol.
 *
 * Build: gcc -shared -fPIC -O2 -o <dir>/extra/GMP3_DLL.dll stubs/GMP3_DLL.c
 *        (IntegrationCore.csproj does this before it builds.)
 *
 * Pairing (Client_PairDevice / Server_PairDevice, both the same): sends FF 8A 01 00 and expects
 * FF 8E 01 <len> ... DF 82 04 <n> <n ASCII bytes of the fiscal id> ...   (BER lengths).
 *
 * Return values: 0 on success, non-zero (1) on failure; GetErrorCode() then gives the last
 * failure's code (it is not cleared by later successful calls):
 *   61  GMP_ERR_CONNECT      could not connect (refused, unreachable, timed out, unknown host)
 *   62  GMP_ERR_SEND         writing the request failed
 *   63  GMP_ERR_RECV         reading the reply failed or timed out
 *   64  GMP_ERR_REPLY        empty reply, or a pairing reply not in the expected layout
 *   65  GMP_ERR_PARAM        bad argument (NULL pointer, empty ip, bad port, negative length)
 *   66  GMP_ERR_MEMORY       out of memory
 *   67  GMP_ERR_UNSUPPORTED  server mode (Server_Receive / Server_Send) is not supported
 * The codes lie in a gap of the library's FcrError numbering (59..79 have no named member), so
 * they are not mistaken for a register response code.
 *
 * COMPARAM.timeout is in seconds (the library passes 30, or 2000 for bulk data); it is used as the
 * receive/send idle timeout, capped at 60 s (0 or less means 30 s). Connecting waits at most 10 s.
 */
#define _POSIX_C_SOURCE 200112L

#include <errno.h>
#include <fcntl.h>
#include <netdb.h>
#include <poll.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>
#include <sys/socket.h>
#include <sys/types.h>
#include <netinet/in.h>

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
#define BULK_INITIAL_SIZE   (64 * 1024)
#define BULK_MAX_SIZE       (64 * 1024 * 1024)
#define DEFAULT_TIMEOUT_S   30
#define MAX_TIMEOUT_S       60
#define CONNECT_TIMEOUT_S   10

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
static char g_terminalSerial[64];
static char g_vendorName[64];
static char g_vendorModel[64];

static int fail(int code)
{
    g_lastError = code;
    return GMP_FAIL;
}

static void copy_str(char *dst, size_t size, const char *src)
{
    if (src == NULL) {
        dst[0] = '\0';
        return;
    }
    strncpy(dst, src, size - 1);
    dst[size - 1] = '\0';
}

static int timeout_ms(const COMPARAM *cp)
{
    int s = cp->timeout;
    if (s <= 0) s = DEFAULT_TIMEOUT_S;
    if (s > MAX_TIMEOUT_S) s = MAX_TIMEOUT_S;
    return s * 1000;
}

static long long now_ms(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return (long long)ts.tv_sec * 1000 + ts.tv_nsec / 1000000;
}

/* Waits for events on fd; retries after signals (Mono's runtime uses them). 1 ready, 0 timeout,
 * -1 error. */
static int wait_fd(int fd, short events, int ms)
{
    long long deadline = now_ms() + ms;
    for (;;) {
        struct pollfd p;
        int left = (int)(deadline - now_ms());
        int r;
        if (left < 0) left = 0;
        p.fd = fd;
        p.events = events;
        p.revents = 0;
        r = poll(&p, 1, left);
        if (r > 0) return 1;
        if (r == 0) return 0;
        if (errno != EINTR) return -1;
    }
}

/* Connects to cp->ip:cp->port; returns the non-blocking socket or -1 with the error code set. */
static int open_conn(const COMPARAM *cp)
{
    char ip[sizeof(cp->ip) + 1];
    char port[16];
    struct addrinfo hints, *res = NULL, *ai;
    int fd = -1;

    memcpy(ip, cp->ip, sizeof(cp->ip));
    ip[sizeof(cp->ip)] = '\0';
    if (ip[0] == '\0' || cp->port <= 0 || cp->port > 65535) {
        fail(GMP_ERR_PARAM);
        return -1;
    }
    snprintf(port, sizeof(port), "%d", (int)cp->port);

    memset(&hints, 0, sizeof(hints));
    hints.ai_family = AF_UNSPEC;
    hints.ai_socktype = SOCK_STREAM;
    if (getaddrinfo(ip, port, &hints, &res) != 0 || res == NULL) {
        fail(GMP_ERR_CONNECT);
        return -1;
    }

    for (ai = res; ai != NULL; ai = ai->ai_next) {
        int flags, soerr = 0, r;
        socklen_t len = sizeof(soerr);

        fd = socket(ai->ai_family, ai->ai_socktype, ai->ai_protocol);
        if (fd < 0) continue;
        flags = fcntl(fd, F_GETFL, 0);
        if (flags < 0 || fcntl(fd, F_SETFL, flags | O_NONBLOCK) < 0) {
            close(fd);
            fd = -1;
            continue;
        }
        r = connect(fd, ai->ai_addr, ai->ai_addrlen);
        if (r == 0) break;
        if (errno == EINPROGRESS || errno == EINTR) {
            if (wait_fd(fd, POLLOUT, CONNECT_TIMEOUT_S * 1000) == 1
                && getsockopt(fd, SOL_SOCKET, SO_ERROR, &soerr, &len) == 0 && soerr == 0) {
                break;
            }
        }
        close(fd);
        fd = -1;
    }
    freeaddrinfo(res);
    if (fd < 0) fail(GMP_ERR_CONNECT);
    return fd;
}

static int send_all(int fd, const unsigned char *buf, int len, int ms)
{
    int done = 0;
    while (done < len) {
        ssize_t n = send(fd, buf + done, (size_t)(len - done), MSG_NOSIGNAL);
        if (n > 0) {
            done += (int)n;
        } else if (n < 0 && errno == EINTR) {
            continue;
        } else if (n < 0 && (errno == EAGAIN || errno == EWOULDBLOCK)) {
            if (wait_fd(fd, POLLOUT, ms) != 1) return fail(GMP_ERR_SEND);
        } else {
            return fail(GMP_ERR_SEND);
        }
    }
    return 0;
}

/* Reads until EOF or until cap bytes are in buf. When grow is set, *buf is a malloc'd buffer of
 * *size bytes that is enlarged as needed (up to BULK_MAX_SIZE). */
static int recv_reply(int fd, unsigned char **buf, int *size, int grow, int *outLen, int ms)
{
    int got = 0;
    for (;;) {
        ssize_t n;
        if (got == *size) {
            unsigned char *nb;
            int ns;
            if (!grow) break;
            if (*size >= BULK_MAX_SIZE) return fail(GMP_ERR_MEMORY);
            ns = *size * 2;
            nb = (unsigned char *)realloc(*buf, (size_t)ns);
            if (nb == NULL) return fail(GMP_ERR_MEMORY);
            *buf = nb;
            *size = ns;
        }
        n = recv(fd, *buf + got, (size_t)(*size - got), 0);
        if (n > 0) {
            got += (int)n;
        } else if (n == 0) {
            break;
        } else if (errno == EINTR) {
            continue;
        } else if (errno == EAGAIN || errno == EWOULDBLOCK) {
            if (wait_fd(fd, POLLIN, ms) != 1) return fail(GMP_ERR_RECV);
        } else {
            return fail(GMP_ERR_RECV);
        }
    }
    *outLen = got;
    if (got == 0) return fail(GMP_ERR_REPLY);
    return 0;
}

/* One exchange: connect, send, read the reply, close. */
static int exchange(const COMPARAM *cp, const unsigned char *send, int sendLen,
                    unsigned char **buf, int *size, int grow, int *outLen)
{
    int fd, rc, ms;

    *outLen = 0;
    if (cp == NULL || (send == NULL && sendLen > 0) || sendLen < 0) return fail(GMP_ERR_PARAM);
    ms = timeout_ms(cp);
    fd = open_conn(cp);
    if (fd < 0) return GMP_FAIL;
    rc = send_all(fd, send, sendLen, ms);
    if (rc == 0) rc = recv_reply(fd, buf, size, grow, outLen, ms);
    close(fd);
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
    unsigned char *bp = reply;
    int size = sizeof(reply), len = 0, pos, end;
    long content;

    if (szSerialNo == NULL) return fail(GMP_ERR_PARAM);
    memset(szSerialNo, 0, SERIAL_BUF_SIZE);
    if (exchange(comParam, req, sizeof(req), &bp, &size, 0, &len) != 0) return GMP_FAIL;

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
    int size = TRANSMIT_BUF_SIZE, len = 0, rc;
    if (rcvLen != NULL) rcvLen[0] = 0;
    if (recvBuf == NULL || rcvLen == NULL) return fail(GMP_ERR_PARAM);
    rc = exchange(comParam, sendBuf, sendLen, &recvBuf, &size, 0, &len);
    if (rc != 0) return rc;
    rcvLen[0] = (short)len;
    return 0;
}

/* ---- exported functions ---- */

int SetTerminalInfo(const char *serialNumber, const char *strEcrVendorName, const char *model)
{
    copy_str(g_terminalSerial, sizeof(g_terminalSerial), serialNumber);
    copy_str(g_vendorName, sizeof(g_vendorName), strEcrVendorName);
    copy_str(g_vendorModel, sizeof(g_vendorModel), model);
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
    int size = BULK_INITIAL_SIZE, len = 0;
    (void)szSerialNo; (void)bEnc;

    if (recvBuf != NULL) *recvBuf = NULL;
    if (rcvLen != NULL) rcvLen[0] = 0;
    if (recvBuf == NULL || rcvLen == NULL) return fail(GMP_ERR_PARAM);
    buf = (unsigned char *)malloc((size_t)size);
    if (buf == NULL) return fail(GMP_ERR_MEMORY);
    if (exchange(comParam, sendBuf, sendLen, &buf, &size, 1, &len) != 0) {
        free(buf);
        return GMP_FAIL;
    }
    *recvBuf = buf;
    rcvLen[0] = len;
    return 0;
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
