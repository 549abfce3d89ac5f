"""Stand-in for the CurrencyExchange SOAP service, which no longer exists.

Usage: python3 currency_exchange.py PORT
It binds 127.0.0.1:PORT and answers getRate (RPC/encoded, namespace urn:xmethods-CurrencyExchange)
with the rate of country 2's currency to country 1's, from the table below of the units of each
country's currency per US dollar. An unknown country answers a SOAP Fault naming it.
"""
import sys
import xml.etree.ElementTree as ET
from xml.sax.saxutils import escape
from http.server import BaseHTTPRequestHandler, HTTPServer

UNITS_PER_DOLLAR = {
    "united states": 1.0,
    "canada": 1.37,
    "united kingdom": 0.79,
    "germany": 0.92,
    "france": 0.92,
    "japan": 150.0,
    "mexico": 17.0,
}

ENVELOPE = (
    '<?xml version="1.0" encoding="utf-8"?>'
    '<soap:Envelope xmlns:soap="http://schemas.xmlsoap.org/soap/envelope/"'
    ' xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance"'
    ' xmlns:xsd="http://www.w3.org/2001/XMLSchema"'
    ' soap:encodingStyle="http://schemas.xmlsoap.org/soap/encoding/">'
    "<soap:Body>{}</soap:Body></soap:Envelope>"
)


def get_rate(country1, country2):
    """Units of country 2's currency for one unit of country 1's; KeyError names an unknown one."""
    return UNITS_PER_DOLLAR[country2.lower()] / UNITS_PER_DOLLAR[country1.lower()]


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        args = {e.tag.split("}")[-1]: e.text or "" for e in ET.fromstring(body).iter()}
        try:
            rate = get_rate(args["country1"], args["country2"])
            status, reply = 200, (
                '<n:getRateResponse xmlns:n="urn:xmethods-CurrencyExchange">'
                '<Result xsi:type="xsd:float">{:.6g}</Result></n:getRateResponse>'.format(rate)
            )
        except KeyError as error:
            status, reply = 500, (
                "<soap:Fault><faultcode>soap:Client</faultcode>"
                "<faultstring>Unknown country: {}</faultstring></soap:Fault>".format(escape(error.args[0]))
            )
        data = ENVELOPE.format(reply).encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", "text/xml; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


if __name__ == "__main__":
    HTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
